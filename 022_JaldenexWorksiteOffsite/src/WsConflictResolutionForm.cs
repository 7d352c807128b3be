/*
 * Shows the offline conflict dialog and applies the user's chosen resolution to each selected
 * conflict between an offline document and its online counterpart in the document server. The
 * constructor swaps the designer placeholder for a real WsConflictUserControl, wires help, buttons
 * and the Shown event, and subscribes Resolve to the control's ResolveConflict event. When the
 * form is shown, the DMS, offline DMS and sync objects set through the Set properties are passed
 * to the control, which then loads its conflict list, so those setters must be called before the
 * form is displayed. ResolveConflictsInForm dispatches each selected list item on the chosen
 * option and relies on ImportDocument, BringDownOnlineCopy, AddToOffSiteWorklist and
 * GetFolderFromBrowseDialog. After a successful resolution the item is removed from the control
 * and the control's CloseForm is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Jaldenex.Worksite.Search;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Interfaces;
using RenreDex;
using Com.Jaldenex.Exceptions;
using System.Resources;
using System.Runtime.InteropServices;

namespace Jaldenex.Worksite.Offsite
{
    /// <summary>
    /// This class implements the Offsite Conflicts resolution form  
    /// </summary>
    public class WsConflictResolutionForm : LocalizableWsConflictResolutionForm
    {
        /// <summary>
        /// ResourceManager to get the strings from the resource file
        /// </summary>
        private ResourceManager rm;
        /// <summary>
        /// IManDMS Interface
        /// </summary>
        public IManDMS _dms;

        /// <summary>
        /// OffSite DMS Interface
        /// </summary>
        public IOSDMS _osdms;

        /// <summary>
        /// OffSite Sync Interface
        /// </summary>
        public IOSSync _Sync;

        /// <summary>
        /// Resource Manager
        /// </summary>
        private System.Resources.ResourceManager ResourceManager;

        /// <summary>
        /// Conflicts user control, replacing the dummy control from the designer
        /// </summary>
        private WsConflictUserControl wsConflictUserControl1;

        /// <summary>
        /// Set IManDMS Object
        /// </summary>
        public IManDMS SetIManDMS
        {
            // Only stored here; WsConflictResolutionForm_Shown forwards it to the conflict
            // control, and ImportDocument returns false at once while it is null, so it has to be
            // set before the form is shown.
            set
            {
                _dms = value;
            }
        }

        /// <summary>
        /// Set the OffSite DMS Object
        /// </summary>
        public IOSDMS SetOffSiteDMS
        {
            // Stored for WsConflictResolutionForm_Shown, which passes it to the conflict control
            // only when it is not null.
            set
            {
                _osdms = value;
            }
        }

        /// <summary>
        /// Set the OffSite Sync object
        /// </summary>
        public IOSSync SetSync
        {
            // Stored for WsConflictResolutionForm_Shown, which passes it to the conflict control
            // only when it is not null.
            set
            {
                _Sync = value;
            }
        }

        /// <summary>
        /// Get the local saved path
        /// </summary>
        public string GetLocalSavedPath
        {
            // Returns _LocalSavedPath, which starts as an empty string and is not assigned
            // anywhere else in this class.
            get
            {
                return _LocalSavedPath;
            }
        }

        /// <summary>
        /// Local saved path
        /// </summary>
        public string _LocalSavedPath = "";

        /// <summary>
        /// Create the OffSite Conflicts Resolution Form
        /// </summary>
        public WsConflictResolutionForm()
        {
            // The designer places a placeholder control; it is swapped for the real conflict
            // control before anything below touches wsConflictUserControl1, so this call must stay
            // first.
            ReplaceDummyUserControl();
            // The help file name is appended directly to InstallRootPath with no separator added,
            // so the install path is expected to end in a directory separator.
            ReadRegCustomClass readregkey = new ReadRegCustomClass();
            String installPath = readregkey.InstallRootPath;
            helpProvider1.HelpNamespace = installPath + "OffSite.chm";
            helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
            helpProvider1.SetHelpKeyword(this, "/OffSite/Synchronization_Conflicts.htm");
            // This subscription is the only route by which the resolve actions chosen in the
            // conflict control reach this form.
            this.wsConflictUserControl1.ResolveConflict += new WsConflictUserControl.ResolveConflictDocumentDelegate(Resolve);
            ResourceManager = ValvoDorource.ResourceManager;
            // Gives the control a reference back to this form, which it receives again as the last
            // argument of RemoveItem and CloseForm.
            this.wsConflictUserControl1.SetCalledForm = this;
            
            rm = ValvoDorource.ResourceManager;

            // Handlers are attached here rather than in the designer code; the Shown handler is
            // where the control receives its DMS objects and builds its list.
            this.btnClose.Click += new EventHandler(btnClose_Click);
            this.btnHelp.Click += new EventHandler(btnHelp_Click); 
            this.Shown += new EventHandler(WsConflictResolutionForm_Shown);
        }

        /// <summary>
        /// replace dummy user control from the designers
        /// </summary>
        void ReplaceDummyUserControl()
        {
            // The resource manager is built from the localizable control type, so the layout
            // values stored for the placeholder can be reapplied to the new control.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalizableWsConflictUserControl));

            // Layout is suspended so that removing the placeholder and adding the new control
            // cause only one layout pass, at ResumeLayout.
            this.SuspendLayout();

            // The index is read before removal so the new control takes the same position in the
            // child order, which affects docking and z-order; if the placeholder is not found
            // IndexOf gives -1 and SetChildIndex then moves the control to the end.
            int idx = this.Controls.IndexOf(wsConflictUserControl1_dummy); // right place in sequence
            this.Controls.Remove(wsConflictUserControl1_dummy);
            wsConflictUserControl1 = new WsConflictUserControl();
            this.Controls.Add(this.wsConflictUserControl1);
            this.Controls.SetChildIndex(this.wsConflictUserControl1, idx);
            this.wsConflictUserControl1.BackColor = System.Drawing.SystemColors.ButtonFace;

            // The resources are applied under the placeholder's key, so the new control takes the
            // properties stored for the placeholder instead of needing its own resource entries.
            resources.ApplyResources(this.wsConflictUserControl1, "wsConflictUserControl1_dummy");
            this.wsConflictUserControl1.ForeColor = System.Drawing.SystemColors.MenuText;
            this.wsConflictUserControl1.Name = "wsConflictUserControl1";

            this.ResumeLayout();
        }

        /// <summary>
        /// Add the offlinedoc to worlist if the online doc is in the vault worklist
        /// The user will get the option to get the latest version if he needs it
        /// </summary>
        /// <param name="OnlineDoc"></param>
        /// <param name="OffDOc"></param>
        private void AddToOffSiteWorklist(IManDocument OnlineDoc, IOSDocument OffDOc)
        {
            // Any failure is shown to the user and swallowed, so callers carry on with the rest of
            // their resolution steps.
            try
            {
                // If either document is null nothing is added.
                if (OffDOc != null && OnlineDoc != null)
                {
                    IManDocument offlinedoc = OffDOc as IManDocument;
                    // The offline document is only put on the offline worklist when the online
                    // document is already on the online session's worklist.
                    IManContents contents = OnlineDoc.Database.Session.WorkArea.Worklist;
                    IManContent Content = (IManContent)OnlineDoc;

                    //Check whether the file is in the worklist 
                    if (contents != null && contents.Contains(Content) == true)
                    {

                        // The offline worklist is reached through the offline document's own
                        // database and session, not through the online one.
                        IManDocuments offworklist = (IManDocuments)OffDOc.Database.Session.WorkArea.Worklist;
                        if (offworklist != null)
                        {
                            offworklist.AddDocumentReference(offlinedoc);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_FAILEDTOADDTOWORKLLIST, e.Message);
            }
        }

        /// <summary>
        /// This function brings down the online copy from the Vault and updates the offline database
        /// </summary>
        /// <param name="OnlineDoc">
        /// Online Copy
        /// </param>
        /// <param name="OffDoc">
        /// Offline Copy in which the online document needs to be copied
        /// </param>
        /// <returns>
        /// successful or not
        /// </returns>
        private bool BringDownOnlineCopy(IManDocument OnlineDoc, IOSDocument OffDoc)
        {
            try
            {
                // Returns false without doing anything when OnlineDoc is null.
                if (OnlineDoc != null)
                {
                    // Refresh is called before copying so the copy reflects the current server
                    // state of the document.
                    OnlineDoc.Refresh();
                    // GetTempFileName creates an empty temporary file and returns its path; the
                    // online content is written over it by GetCopy.
                    String path = System.IO.Path.GetTempFileName();
                    if (path.Length > 0)
                    {
                        OnlineDoc.GetCopy(path);
                        IManFolders allfolders = OnlineDoc.Folders;
                        IManFolder path1 = null;
                        // The first non-null folder of the online document is used as the folder
                        // for the offline insert; if the document has no folders, null is passed.
                        foreach (IManFolder folder in allfolders)
                        {
                            if (folder != null)
                            {
                                path1 = folder;
                                break;
                            }
                        }
                        // The temporary file is deleted only after InsertOffline has used it; true
                        // is returned only when all steps finished without an exception.
                        OffDoc.Database.InsertOffline(OnlineDoc, path, path1);
                        System.IO.File.Delete(path);
                        return true;
                    }
                }
            }
           
            catch (Exception e)
            {
                // Errors are shown to the user and the method then returns false.
                ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_INSERTONLINECOPYERROR, e.Message);
            }
            return false;
        }

        /// <summary>
        /// Resolve the conflicts based Resolve Option
        /// </summary>
        /// <param name="Options"></param>
        /// <param name="ConflictItems"></param>
        private void Resolve(WsConflictUserControl.ResolveOptions Options, System.Windows.Forms.ListView.SelectedListViewItemCollection ConflictItems)
        {
            // Event handler for the control's ResolveConflict event; it only forwards to the
            // public method, which other code can also call directly.
            ResolveConflictsInForm(Options, ConflictItems);
        }

        /// <summary>
        /// Resolve the conflicts based Resolve Option
        /// </summary>
        /// <param name="Options"></param>
        /// <param name="ConflictItems"></param>
        public void ResolveConflictsInForm(WsConflictUserControl.ResolveOptions Options, System.Windows.Forms.ListView.SelectedListViewItemCollection ConflictItems)
        {
            // The same applier from the conflict control is used for every selected item in this
            // call.
            SynchronousChangeApplier sync = wsConflictUserControl1.GetSyncApplier;
            foreach (ListViewItem item in ConflictItems)
            {
                IOSDocument offlinedocument = null;
                IManDocument onlinedocument = null;
                // Each list item's Tag holds its IOSDocumentConflict; items whose Tag is null are
                // skipped.
                IOSDocumentConflict conflict = (IOSDocumentConflict)((ListViewItem)item).Tag;
                if (conflict != null)
                {
                    // The wait cursor is set per item; only the final else branch sets it back to
                    // the default cursor.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    offlinedocument = wsConflictUserControl1.GetOffSiteDoc(conflict);
                    onlinedocument = wsConflictUserControl1.GetOnlineDocument(conflict);
                    // NewVersion: the offline content becomes a new version of the online
                    // document, through check-in when the online document is checked out by the
                    // current user and through SyncDocument when it is not checked out.
                    if (Options == WsConflictUserControl.ResolveOptions.NewVersion)
                    {
                        try
                        {
                            IManDocument newversion = null;
                            if (onlinedocument.CheckedOut)
                            {
                                // When the document is checked out by another user a new version
                                // cannot be checked in, so the offline document is imported as a
                                // separate document instead.
                                if (IsCheckedOutBySameUser(onlinedocument))
                                {
                                    try
                                    {
                                        newversion = sync.CheckinDocument(offlinedocument, onlinedocument, conflict.AllContainingFolders, SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION);
                                    }
                                    catch (COMException ce)
                                    {
                                        // A COM failure here is shown and leaves newversion null,
                                        // so the conflict stays in the list.
                                        ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_CHECKINERROR, ce.Message);
                                    }
                                }
                                else
                                {
                                    //This is not supported, since the conflict dialog is not supposed to show this document
                                    ImportDocument(conflict, onlinedocument, offlinedocument);
                                }
                            }
                            else
                            {
                                try
                                {
                                    // imCheckinNone is passed for a plain new version;
                                    // OverwriteOnline passes a replace or convenience disposition
                                    // instead.
                                    newversion = sync.SyncDocument(offlinedocument, onlinedocument, conflict.AllContainingFolders, imCheckinDisposition.imCheckinNone);
                                }
                                catch (COMException ce)
                                {
                                    ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_SYNCERROR, ce.Message);
                                }
                            }
                            // Only a non-null result removes the conflict from the list and asks
                            // the control to close the form.
                            if (newversion != null)
                            {
                                wsConflictUserControl1.RemoveItem(conflict, newversion, null, false, this);
                                wsConflictUserControl1.CloseForm(this);
                            }
                        }
                        catch (COMException ce)
                        {
                            ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_NEWVERERROR, ce.Message);
                        }
                        catch (CancelException ce)
                        {
                            //dont show any msg
                            Exception exp = ce;
                        }
                        catch (Exception ex)
                        {
                            ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_NEWVERERROR, ex.Message);
                        }
                    }
                    else if (Options == WsConflictUserControl.ResolveOptions.NewDocument)
                    {
                        // NewDocument adds the offline document to the server as a separate
                        // document; see ImportDocument for how the target folders are chosen.
                        ImportDocument(conflict, onlinedocument, offlinedocument);
                    }
                    else if (Options == WsConflictUserControl.ResolveOptions.OverwriteOffline)
                    {
                        // OverwriteOffline: the offline edits are discarded and replaced by a
                        // fresh copy of the online document.
                        try
                        {
                            if (offlinedocument != null)
                            {
                                try
                                {
                                    // Discard must succeed before the online copy is brought down;
                                    // if it throws, the error is shown and continue moves on to
                                    // the next selected item.
                                    offlinedocument.Discard();
                                }
                                catch (Exception e)
                                {
                                    ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_FAILEDTODISCARDEERROR, e.Message);
                                    continue;
                                }
                                // The worklist entry and list removal happen only when the online
                                // copy was inserted offline.
                                if (BringDownOnlineCopy(onlinedocument, offlinedocument))
                                {
                                    AddToOffSiteWorklist(onlinedocument, offlinedocument);
                                    wsConflictUserControl1.RemoveItem(conflict, onlinedocument, null, false, this);
                                    wsConflictUserControl1.CloseForm(this);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_USEONLINEDOCERROR, e.Message);
                        }
                    }
                    else if (Options == WsConflictUserControl.ResolveOptions.OverwriteOnline)
                    {
                        // OverwriteOnline: the offline content replaces the online document
                        // instead of adding a version.
                        try
                        {
                            IManDocument importdoc = null;
                            if (onlinedocument.CheckedOut)
                            {
                                if (IsCheckedOutBySameUser(onlinedocument))
                                {
                                    try
                                    {
                                        // With the document checked out by the current user,
                                        // check-in uses SYNCH_REPLACE_ORIGINAL, where NewVersion
                                        // uses SYCN_NEW_VERSION.
                                        importdoc = sync.CheckinDocument(offlinedocument, onlinedocument, conflict.AllContainingFolders, SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL);
                                    }
                                    catch (COMException ce)
                                    {
                                        ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_CHECKINERROR, ce.Message);
                                    }
                                }
                                else
                                {
                                    //This is not supported, since the conflict dialog is not supposed to show this document
                                    ImportDocument(conflict, onlinedocument, offlinedocument);
                                }
                            }
                            else
                            {
                                try
                                {
                                    // A conflict of type CONFLICT_INTO_RO_FOLDER is saved as a
                                    // convenience version; any other conflict type replaces the
                                    // existing version.
                                    if (conflict.ConflictType == eConflictType.CONFLICT_INTO_RO_FOLDER)
                                    {
                                        importdoc = sync.SyncDocument(offlinedocument, onlinedocument, conflict.AllContainingFolders, imCheckinDisposition.imCheckinAsConvenienceVersion);
                                    }
                                    else
                                    {
                                        importdoc = sync.SyncDocument(offlinedocument, onlinedocument, conflict.AllContainingFolders, imCheckinDisposition.imCheckinReplaceExisting);
                                    }
                                }
                                catch (COMException ce)
                                {
                                    ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_SYNCERROR, ce.Message);
                                }
                            }
                            // On success the offline document is put on the worklist when the
                            // online one is there, and the conflict is removed using the document
                            // returned by the sync.
                            if (importdoc != null)
                            {
                                AddToOffSiteWorklist(onlinedocument, offlinedocument);
                                wsConflictUserControl1.RemoveItem(conflict, importdoc, null, false, this);
                                wsConflictUserControl1.CloseForm(this);
                            }
                        }
                        catch (COMException ce)
                        {
                            ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_USEOFFLINEERROR, ce.Message);
                        }
                        catch (CancelException ce)
                        {
                            //dont show any msg
                            Exception exp = ce;
                        }
                    }
                    else if (Options == WsConflictUserControl.ResolveOptions.LocalCopy)
                    {
                        // LocalCopy: the offline content is saved to a file the user chooses, then
                        // the offline document is replaced by the online copy.
                        try
                        {
                            //Show the SaveDialog, with default name as the doc name
                            String defaultlocalname = offlinedocument.Database.Name + "_" + offlinedocument.Number.ToString() + "_" + offlinedocument.Version.ToString() + " (" + offlinedocument.Description + ")." + offlinedocument.Extension;
                            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                            saveFileDialog1.Filter = "All files (*.*)|*.*";
                            saveFileDialog1.FilterIndex = 2;
                            saveFileDialog1.RestoreDirectory = true;
                            saveFileDialog1.CheckPathExists = true;
                            saveFileDialog1.FileName = defaultlocalname;

                            // Cancelling the dialog leaves the conflict and the offline document
                            // untouched.
                            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                            {
                                defaultlocalname = saveFileDialog1.FileName;
                                String ext = offlinedocument.Extension;
                                // The extension is given a leading dot only when the document has
                                // one; with an empty extension nothing is appended below.
                                if (ext.Length > 0)
                                    ext = "." + ext;

                                // The extension is appended only when the chosen name does not
                                // contain it anywhere; for example "notes" with "docx" becomes
                                // "notes.docx", while "notes.docx" is left as is.
                                if (!defaultlocalname.Contains(ext))
                                    defaultlocalname += ext;
                                // The file is written before the list item is removed, so the
                                // user's local copy exists before the offline document is
                                // discarded.
                                offlinedocument.GetCopy(defaultlocalname);
                                
                                // Here RemoveItem gets the offline document instead of an online
                                // one, and discard plus re-download run only when it returns true.
                                if ( wsConflictUserControl1.RemoveItem(conflict, null, offlinedocument, false, this) == true)
                                {
                                    if (offlinedocument != null)
                                    {
                                        try
                                        {
                                            offlinedocument.Discard();
                                        }
                                        catch (COMException ce)
                                        {
                                            ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_FAILEDTODISCARDEERROR, ce.Message);
                                            // If discard fails the error is shown and the loop
                                            // moves to the next item; the form is not closed.
                                            continue;
                                        }
                                        if (BringDownOnlineCopy(onlinedocument, offlinedocument))
                                        {
                                            AddToOffSiteWorklist(onlinedocument, offlinedocument);
                                        }
                                        // CloseForm is called whether or not the online copy was
                                        // brought down.
                                        wsConflictUserControl1.CloseForm(this);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_LOCALCOPYERROR, e.Message);
                        }
                    }
                    else
                    {
                        // Reached only for an option not handled by the branches above.
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    }
                }
            }

        }

        /// <summary>
        /// This function imports the document into the vault workarea
        /// </summary>
        /// <param name="conflict">
        /// Offline document conflict
        /// </param>
        /// <param name="onlinedocument">
        /// Online doc
        /// </param>
        /// <param name="offlinedocument">
        /// Off line doc
        /// </param>
        /// <returns>
        /// If imported otherwise NULL
        /// </returns>
        private bool ImportDocument(IOSDocumentConflict conflict, IManDocument onlinedocument, IOSDocument offlinedocument)
        {
            // Returns false when _dms is null, when the database cannot be found, or when the
            // chosen folder lacks alter or full-control access on a non folder-container database;
            // in every other case it returns true, also after an error has been shown or when
            // nothing was imported.
            SynchronousChangeApplier sync = wsConflictUserControl1.GetSyncApplier;
            try
            {
                IManDocument importdoc = null;
                IManDatabase database = null;
                List<int> folderIds;
                if (_dms == null)
                    return false;

                //This is the flow uses for the import 
                //Step1. If the offline doc database is folder contained, then get that folder 
                //Step2. If the doc folder is not editable , use the online doc associated folders (in foldercontained associated db)
                //Step3. If the offline doc database is not foldercontained, and it is editable, then import to workarea
                //Step4. If the offline doc database is editable , but not available at targeted host, present a worklist dialog                
                
                //Knowing the database is not important , but finding the first editable folder is.
                //step1
                foreach (IManSession session in _dms.Sessions)
                {
                     // Each session is asked for a database with the offline document's database
                     // name; lookup exceptions are ignored and the first match wins.
                     try
                     {
                        database = session.Databases.ItemByName(offlinedocument.Database.Name); 
                     }
                    catch {}
                    if (database != null)
                    {
                        break;
                    }
                }
                if (database == null)
                {
                    // With no session holding that database, an error is shown and nothing is
                    // imported.
                    ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_FAILEDDB, "");
                    return false;
                }
                folderIds = new List<int>();

                IManFolder editablefolder = null;
                // Each containing folder ID from the conflict is resolved in the found database;
                // IDs that resolve are collected, and editablefolder keeps the last folder
                // resolved.
                foreach (int folderid in conflict.AllContainingFolders)
                {
                    try
                    {
                        editablefolder = database.GetFolder(folderid);
                    }
                    catch { }
                    if (editablefolder != null)
                    {
                        folderIds.Add(editablefolder.FolderID);
                    }
                }

                // Only when none of the conflict's folders resolved are the online document's own
                // folders used instead.
                if (editablefolder == null && onlinedocument != null)
                {
                    IManFolders associatedFolders = onlinedocument.Folders;

                    // ItemByIndex is 1-based, so for three folders the indices used are 1, 2 and
                    // 3.
                    for (int temp = 1; temp <= associatedFolders.Count; temp++)
                    {
                        try
                        {
                            editablefolder = associatedFolders.ItemByIndex(temp);
                        }
                        catch{}
                        if (editablefolder != null)
                            folderIds.Add(editablefolder.FolderID);
                    }
                }
                
                // Whether the database allows folder containers decides which ImportDocument
                // overload is used below.
                bool istargeteddatabasefoldercontained = database.IsOperationAllowed(imDatabaseOperation.imDatabaseAllowFolderContainer);
                //Check whether we have proper access control documentfolder , since we will copy the doc to that 
                if (editablefolder != null)
                {
                    AccessRight access = editablefolder.EffectiveAccess;
                    // Anything short of alterAccess or fullControl on the folder opens the browse
                    // dialog; a folder picked there replaces all collected IDs, while cancelling
                    // leaves them unchanged.
                    if (access != AccessRight.alterAccess && access != AccessRight.fullControl)
                    {
                        editablefolder = GetFolderFromBrowseDialog(database);
                        if (editablefolder != null)
                        {
                            folderIds.Clear();
                            folderIds.Add(editablefolder.FolderID);
                        }
                    }
                }
                IManDatabase associateddatabasefolder = null;
                //Check that for non folder databases, do we have any editable target without document folder
                if ((folderIds.Count == 0) && (!istargeteddatabasefoldercontained))
                {
                    // On a database without folder containers a target folder is required, so the
                    // user is asked to pick one when none was found.
                    editablefolder = GetFolderFromBrowseDialog(database);
                    if (editablefolder != null)
                    {
                        folderIds.Add(editablefolder.FolderID);
                    }
                }

                //get the associated database
                if (editablefolder != null)
                    associateddatabasefolder = editablefolder.Database;

                // On a folder-container database the import is done with the collected folder IDs,
                // which may be empty.
                if (istargeteddatabasefoldercontained)
                {
                    importdoc = sync.ImportDocument(offlinedocument, folderIds);
                }
                else if ((istargeteddatabasefoldercontained == false) && (folderIds.Count > 0))
                {
                    // The access of the folder held in editablefolder is checked again here, since
                    // the list may still hold folders that were not replaced by a browse choice.
                    AccessRight access = editablefolder.EffectiveAccess;
                    if (access != AccessRight.alterAccess && access != AccessRight.fullControl)
                    {
                        ErrorHandling.DisplayWarning(Handle, string.Format(rm.GetString("IDS_FOLDERACCESSERROR"), editablefolder.Name));
                        return false;
                    }
                    // On a database without folder containers, the name of the folder's own
                    // database is passed as well.
                    importdoc = sync.ImportDocument(offlinedocument, folderIds, associateddatabasefolder.Name);
                }
                if (importdoc != null)
                {
                    // After a successful import the offline document is refreshed from the online
                    // document; the result of that call is not checked.
                    BringDownOnlineCopy(onlinedocument, offlinedocument);
                    wsConflictUserControl1.RemoveItem(conflict, importdoc, null, false, this);
                    wsConflictUserControl1.CloseForm(this);
                }
            }
            catch (COMException ce)
            {
                ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_IMPORTERROR, ce.Message);
            }
            catch (CancelException ce)
            {
                // A cancel by the user is swallowed without a message.
                string msg = ce.Message;
                //dont show any msg
            }
            catch (Exception e)
            {
                ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_IMPORTERROR, e.Message);
            }
            return true;
        }

        /// <summary>
        /// This function shows the Browse dialog based on the database passed to it
        /// </summary>
        /// <param name="database">
        /// The database on with we need to open browse dialog
        /// </param>
        /// <returns>
        /// Pointer to ImanFolder Object
        /// </returns>
        private IManFolder GetFolderFromBrowseDialog(IManDatabase database)
        {
            // Returns null straight away for a null database.
            if (database == null)
                return null;

            IManFolder editablefolder = null;
            try
            {
                // The browse command is driven entirely through the context items set below and
                // read back after Execute.
                Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                Com.Jaldenex.Worksite.iManExt.ICommand command = new Com.Jaldenex.Worksite.iManExt2.IManBrowseCmdClass();
                IManSession session = database.Session;
                List<System.Runtime.InteropServices.DispatchWrapper> LstSession = new List<System.Runtime.InteropServices.DispatchWrapper>();
                System.Runtime.InteropServices.DispatchWrapper[] SelectedSessions = null;
                // The session is wrapped in DispatchWrapper so it is passed to COM as an IDispatch
                // pointer.
                LstSession.Add(new System.Runtime.InteropServices.DispatchWrapper(session));
                // The list always holds the one session added above, so the array has exactly one
                // element.
                if (LstSession.Count > 0)
                {
                    SelectedSessions = new System.Runtime.InteropServices.DispatchWrapper[LstSession.Count];
                    LstSession.CopyTo(SelectedSessions);
                }

                contextItems.Add("SelectedNRTSessions", SelectedSessions);
                // Refresh is set to false before Execute; the code below reads a true value
                // afterwards as a sign that a selection was made.
                contextItems.Add("IManExt.Refresh", false);
                // Only document folders and plain folders are offered for selection.
                contextItems.Add("IManExt2.BrowseCmd.SelectableObjectTypes", new int[] { (int)imObjectType.imDocFolder, (int)imObjectType.imFolder });
                contextItems.Add("IManExt2.BrowseCmd.WindowTitle", ValvoDorource.IDS_CHOOSEFOLDER);
                contextItems.Add("IManExt2.MultiFileSelection", false);
                
                command.Initialize(contextItems);
                command.Execute();
                if (contextItems.Item("IManExt.Refresh") != null)
                {
                    if ((bool)contextItems.Item("IManExt.Refresh"))
                    {
                        object selObjects = contextItems.Item("IManExt2.BrowseCmd.SelectedObjects");
                        object[] selObjectsArray = selObjects as object[];
                        if (selObjectsArray != null)
                        {
                            // Multiple selection is turned off, so only the first selected object
                            // is used.
                            IManObject selObject = selObjectsArray[0] as IManObject;
                            if (selObject != null)
                            {
                                switch (selObject.ObjectType.ObjectType)
                                {
                                    case imObjectType.imDocFolder:
                                        IManDocumentFolder docfolder = selObject as IManDocumentFolder;
                                        if (docfolder != null)
                                            editablefolder = docfolder;
                                        break;
                                    case imObjectType.imFolder:
                                        IManFolder foldercontainer = selObject as IManFolder;
                                        if (foldercontainer != null)
                                            editablefolder = foldercontainer;
                                        break;
                                    // A folder shortcut is resolved to its target folder, which is
                                    // then returned.
                                    case imObjectType.imFolderShortcut:
                                        IManFolderShortcut foldershortcut = selObject as IManFolderShortcut;
                                        if (foldershortcut != null)
                                        {
                                            IManFolder shortcuttofolder = foldershortcut.Resolve();
                                            if (shortcuttofolder != null)
                                                editablefolder = shortcuttofolder;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }

            }

            catch (Exception e)
            {
                // Errors are shown and null is returned, which callers handle like a cancelled
                // dialog.
                ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_FOLDERACCESSERROR, e.Message);
            }
            return editablefolder;
        }

        /// <summary>
        /// On close form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closes the form without resolving any remaining conflicts.
            Close();
        }

        /// <summary>
        /// This function checks whether the doc is checked out by the same user or not
        /// </summary>
        /// <param name="doc">
        /// Doc Object
        /// </param>
        /// <returns>
        /// True if user is same otherwise false
        /// </returns>
        private bool IsCheckedOutBySameUser(IManDocument doc)
        {
            // Returns false when nobody holds the document or when reading the check-out user
            // fails; failures are also shown to the user.
            bool sameuser = false;
            try
            {
                IManUser onlineuser = doc.InUseBy;
                if (onlineuser != null)
                {
                    // Both names are upper-cased before comparing, so "abc" and "ABC" count as the
                    // same user.
                    if (doc.Database.Session.UserID.ToUpper().CompareTo(onlineuser.Name.ToUpper()) == 0)
                        sameuser = true;
                }
            }
            catch (Exception e)
            {
                ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_USERACCESSERROR, e.Message);
            }
            return sameuser;
        }


        /// <summary>
        /// This function initializes the conflict dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WsConflictResolutionForm_Shown(object sender, EventArgs e)
        {
            // Runs once the form is visible, so objects set through the Set properties before
            // showing are available here.
            try
            {
                // Each object is forwarded only when set, so a null never overwrites a value the
                // control may already hold.
                if (_Sync != null)
                    wsConflictUserControl1.SetSync = _Sync;

                if (_dms != null)
                    wsConflictUserControl1.SetIManDMS = _dms;

                if (_osdms != null)
                    wsConflictUserControl1.SetOffSiteDMS = _osdms;

                // The document list is built only after the DMS and sync objects have been handed
                // over, since the control needs them to find conflicts.
                wsConflictUserControl1.InitDocList();
                this.Icon = ValvoDorource.IDI_M_CONFLICT;

            }
            catch (Exception e1)
            {
                // Any initialisation failure is shown and the form stays open.
                ErrorHandling.DisplayError(Handle, ValvoDorource.IDS_FAILEDINITCONFLICTS, e1.Message);
            }
        }

        /// <summary>
        /// Lets other code ask the conflict control to reload its list while the form is open.
        /// </summary>
        public void RefreshConflicts()
        {
            wsConflictUserControl1.RefreshList();
        }

        /// <summary>
        /// Launch main help 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the same help file and topic that the constructor registered for F1 help on
            // this form.
            Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Topic, helpProvider1.GetHelpKeyword(this));
        }

        /// <summary>
        /// Enables F1 help for the placeholder, both buttons and the form, and sets DPI-based
        /// scaling with a 529 by 544 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // helpProvider1
            // 
            this.helpProvider1.SetShowHelp(wsConflictUserControl1_dummy, true);
            this.helpProvider1.SetShowHelp(this.btnClose, true);
            this.helpProvider1.SetShowHelp(this.btnHelp, true);
            // 
            // WsConflictResolutionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(529, 544);
            this.Name = "WsConflictResolutionForm";
            this.helpProvider1.SetShowHelp(this, true);
            this.ResumeLayout(false);

        }
    }
}

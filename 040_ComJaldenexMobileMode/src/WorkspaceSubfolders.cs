/*
 * Provides the subfolder collection of a workspace folder, which is created lazily and shared
 * through the DMS cache. GetFor looks the collection up by the subfolder moniker of the parent
 * folder. On a miss it rejects a root folder, builds the collection over SID-based folder
 * operations and calls Refresh to load it before returning. The collection is read-only here: each
 * method that would add a tab or a document folder checks initialization and then throws a
 * read-only PermissionException.
 */
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using System;
using Com.Jaldenex;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Ops;

namespace Com.Jaldenex.MobileMode
{
    [Serializable()]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMember("Item")]
    public partial class WorkspaceSubfolders : FoldersBase,IOSFolders,INRTFolders
    {

        #region ctor

        /// <summary>
        /// Runs once and records the collection's own object type together with its two member
        /// types, tab and folder.
        /// </summary>
        static WorkspaceSubfolders()
        {
            // Object Type
            s_Type =
                new IManObjectTypeClass(imObjectType.imIManWorkspace_Subfolders,
                    new imObjectType[] { imObjectType.imIManTab, imObjectType.imIManFolder });
        }

        /// <summary>
        /// The constructor is private, so GetFor is the only way to get an instance and the cache
        /// check cannot be skipped.
        /// </summary>
        private WorkspaceSubfolders(OSFolder f,FoldersOpsBase ops, string mk)
            : base(f,s_Type,mk, ops)
        {

        }

        #endregion

        #region GetFor

        public static WorkspaceSubfolders GetFor(OSFolder f)
        {
            // build moniker for the subfolder
            string mk = FoldersBase.GetMonikerForSubfolders(f);

            // see if there is one in the cache
            WorkspaceSubfolders subFolders =
                (WorkspaceSubfolders)f.Databased.DMS.Cache.Request(mk);

            if (subFolders == null)
            {
                // A root folder gets no collection here; asking for one throws
                // ApplicationStateException instead of building it.
                if (true == f.InternalIsRoot)
                {
                    throw new ApplicationStateException(
                        ApplicationStateException.AppStates.ReallyScrewedUp);
                }

                // not in cache, gotta create it.

                FoldersOpsBase ops = new SIDedFoldersOps();
                subFolders = new WorkspaceSubfolders(
                        f, ops, mk);

                // Loads the contents before the new collection is handed out.
                subFolders.Refresh();
            }
            return subFolders;
        }

        #endregion

        /// <summary>
        /// A folder moniker of F yields F!PageSubfolders.
        /// </summary>
        public static String GetMonikerFor(OSFolder f)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!PageSubfolders", f.Moniker);
            return sb.ToString();
        }

        #region Unrealized

        public IManTab AddNewTabInheriting(string Name,string Description) 
        {
            // Runs before the throw, so on an uninitialized collection the initialization error
            // surfaces instead of the read-only one.
            AssertInitialized();
            
            throw new PermissionException(
                PermissionException.PermissionErrors.ReadOnly);

        }

        #endregion

        #region Unrealized

        public IManTab AddNewTab(string Name,string Description)
        {
            AssertInitialized();

            throw new PermissionException(
                PermissionException.PermissionErrors.ReadOnly);
        }

        #endregion

        #region unrealized
        public IManDocumentFolder AddNewDocumentFolder(string Name,string Description)
        {
            AssertInitialized();
            
            throw new PermissionException(
                PermissionException.PermissionErrors.ReadOnly);
        }

        #endregion

        #region Unrealized

        public IManDocumentFolder AddNewDocumentFolderInheriting(string Name,string Description)
        {
            AssertInitialized();

            throw new PermissionException(
                PermissionException.PermissionErrors.ReadOnly);
        }
        #endregion

    }
}

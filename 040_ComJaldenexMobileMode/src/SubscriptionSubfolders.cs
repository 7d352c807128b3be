/*
 * Provides the collection of subfolders under a subscription folder, cached in the DMS cache under
 * a moniker derived from the parent folder. GetFor reuses a cached collection, or builds one with
 * SIDed ops and loads it via Refresh. Both add methods always reject the call as read-only.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Ops;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode {
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]

    // COM Default Member
    [DefaultMember("Item")]

    [Serializable]
    public partial class SubscriptionSubfolders : FoldersBase, IOSFolders, IManSubscriptionFolders {
        static SubscriptionSubfolders() {
            s_Type = new IManObjectTypeClass( imObjectType.imSubscriptionFolders, imObjectType.imFolders, imObjectType.imNRTFolders );
        }

        // Private Ctor
        private SubscriptionSubfolders( OSFolder f, FoldersOpsBase ops, string mk )
            : base( f, s_Type, mk, ops )
        {
        }

        // Methods
        public static SubscriptionSubfolders GetFor( OSFolder f ) {
            string moniker = GetMonikerForSubfolders( f );
            SubscriptionSubfolders fs = (SubscriptionSubfolders) f.Databased.DMS.Cache.Request( moniker ) ;
            if( fs == null ) {
                // This handles the root case.

                if( f.InternalIsRoot ) {
                    // A root folder with no cached collection is treated as an invalid state and
                    // throws, so this path builds collections only for non-root folders.
                    throw new ApplicationStateException( ApplicationStateException.AppStates.ReallyScrewedUp );
                }

                FoldersOpsBase ops = new SIDedFoldersOps();
                // Refresh has to follow construction before the collection is returned, or callers
                // would get it unloaded.
                fs = new SubscriptionSubfolders( f, ops, moniker );

                // Do this because the ctor HAS NO implicit Refresh() in it.
                fs.Refresh();
            }
            return fs;
        }
        public static string GetMonikerFor( OSFolder f ) {
            System.Text.StringBuilder s = new System.Text.StringBuilder();

            // A folder moniker M gives M!SubscriptionSubfolders.
            s.AppendFormat( "{0}!SubscriptionSubfolders", f.Moniker );

            return( s.ToString() );
        }

        #region IManSubscriptionFolders Members

        public IManSubscriptionFolder AddNewSubscriptionFolderInheriting(
         string Name,
         string Description
        ) {
            // AssertInitialized runs first, so an uninitialized collection fails that check before
            // the ReadOnly permission error is raised.
            AssertInitialized();
            throw new PermissionException( PermissionException.PermissionErrors.ReadOnly );
        }

        public IManSubscriptionFolder AddNewSubscriptionFolder(
         string Name,
         string Description
        ) {
            AssertInitialized();
            throw new PermissionException( PermissionException.PermissionErrors.ReadOnly );
        }
        #endregion
    }
}

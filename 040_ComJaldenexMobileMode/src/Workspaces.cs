/*
 * Lists workspaces for a session, with the contents filled by a pluggable folder-operations
 * object. GetForSearch builds page-search operations from the session, the database list and the
 * search parameters. It then constructs the collection with those operations and calls Refresh to
 * run the load before returning. The result is built fresh on each call, with no cache lookup.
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
    public partial class Workspaces : FoldersBase,INRTFolders,IOSWorkspaces
    {
        #region ctor

        static Workspaces()
        {
            // Object Type
            s_Type =
                new IManObjectTypeClass(imObjectType.imIManWorkspaces,
                    new imObjectType[] { imObjectType.imIManFolder });
        }

        /// <summary>
        /// Passes a null moniker to the base.
        /// </summary>
        internal Workspaces(FoldersOpsBase ops, Session sess)
            : base(sess, s_Type, null, ops)
        {

        }

        #endregion

        public static String GetMonikerFor(Database db)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!Workspaces", db.Moniker);
            return sb.ToString();
        }

        #region IOSFolders
        IOSFolder IOSFolders.ItemByIndex(int OneBasedIndex)
        {
            AssertInitialized();
            // Asserts initialization first, then casts the base lookup result to IOSFolder.
            return (IOSFolder)InternalItemByIndex(OneBasedIndex);

        }
        public void AddWorkspace(IOSWorkspace workspaceToAdd)
        {
            // Casts to OSFolder, so a workspace of any other implementing type throws
            // InvalidCastException.
            Add((OSFolder)workspaceToAdd);
        }

        #endregion

        #region GetForSearch

        internal static Workspaces GetForSearch(Session sess, Strings dblist, SearchParameters profparams)
        {

            PageSearchOps psOps = new PageSearchOps(sess, dblist, profparams);


            Workspaces prof = new Workspaces(psOps,sess);
            prof.Refresh();
            return prof;
        }

        #endregion

    }
}

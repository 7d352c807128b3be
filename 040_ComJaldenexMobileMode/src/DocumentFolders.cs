/*
 * Supplies the subfolder collection of a folder, looked up in the parent's DMS cache under a
 * moniker derived from the parent. GetFor returns a cached collection when one is found; otherwise
 * it builds one with SIDedFoldersOps and calls Refresh so the new collection is loaded before it
 * is returned. The constructor passes the base the same moniker that GetFor looks up.
 */
namespace Com.Jaldenex.MobileMode
{
    using Com.Jaldenex.WorkSite.weldaVo;
    using Com.Jaldenex.MobileMode.Ops;
    using Com.Jaldenex.MobileMode.Db;
    using Com.Jaldenex.MobileMode.OffSite;
    using Com.Jaldenex.MobileMode.Interfaces;

    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml.Serialization;

    [ComVisible(true), DefaultMember("Item"), ClassInterface(ClassInterfaceType.AutoDispatch), Serializable]
    public class DocumentFolders : FoldersBase, IOSFolders, IEnumerable 
        , INRTFolders, IManFolders, IManObject, NRTFolders, IManDocumentFolders
    {
        static IManObjectTypeClass s_Type;

        static DocumentFolders()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imOBJECT_TYPE_FOLDER_DOCS_COLLECTION, new imObjectType[] { imObjectType.imOBJECT_TYPE_FOLDER_DOC_SEARCH_COLLECTION });
        }

        public DocumentFolders(OSFolder parent, FoldersOpsBase ops)
            : base(parent, s_Type, FoldersBase.GetMonikerForSubfolders(parent), ops)
        {
        }

        public static DocumentFolders GetFor(OSFolder parent)
        {
            string monikerFor = FoldersBase.GetMonikerForSubfolders(parent);
            // The explicit cast throws if the moniker is cached with an object of another type.
            DocumentFolders MyObject = (DocumentFolders)parent.Databased.DMS.Cache.Request(monikerFor);
            if (MyObject == null)
            {
                FoldersOpsBase Ops;
                if (parent.InternalIsRoot)
                {
                    Ops = new SIDedFoldersOps();
                }
                else
                {
                    Ops = new SIDedFoldersOps();
                }

                MyObject = new DocumentFolders(parent, Ops);
                // Refresh runs only for a newly built collection; a cached one is returned without
                // reloading.
                MyObject.Refresh();
            }

            return MyObject;
        }

        public static string GetMonikerFor(OSFolder f)
        {
            StringBuilder b = new StringBuilder();
            // Example: a folder with moniker F gives "F!Subfolders".
            b.AppendFormat("{0}!Subfolders", f.Moniker);
            return b.ToString();
        }

        public IManDocumentFolder AddNewDocumentFolder(string Name, string Description)
        {
            return null;
        }

        public IManDocumentFolder AddNewDocumentFolderInheriting(string Name, string Description)
        {
            return null;
        }
    }
}

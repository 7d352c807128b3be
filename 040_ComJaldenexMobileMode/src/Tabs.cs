/*
 * Exposes a folder-collection type to COM through late-bound dispatch, with Item as the default
 * member, but implements none of it: every method and property getter throws
 * NotImplementedException. A Tabs object can be created and handed out where an INRTFolders or
 * NRTFolders value is required, but any use of that object fails.
 */
using System;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>
    /// Stub class to satisfy signature requirement
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Serializable]
    [System.Reflection.DefaultMember("Item")]
    public class Tabs : INRTFolders, NRTFolders
    {
        /// <summary>
        /// The constructor is internal, so COM clients and outside assemblies cannot create
        /// instances; they can only receive them from this assembly.
        /// </summary>
        internal Tabs()
        { }

        #region INRTFolders Members

        public INRTFolder Add(string NewFolderName, string NewFolderDescription, SecurityType DefaultSecurity, NRTSearchParameters SearchParms)
        {
            throw new System.NotImplementedException();
        }

        public INRTFolder AddEx(string NewFolderName, string NewFolderDescription, string Custom1, string Custom2, string Custom3, SecurityType DefaultSecurity, NRTSearchParameters SearchParms)
        {
            throw new System.NotImplementedException();
        }

        public void Clear()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Even Count throws, so callers cannot probe the collection before using it; Empty below
        /// throws as well.
        /// </summary>
        public int Count
        {
            get { throw new System.NotImplementedException(); }
        }

        /// <summary>
        /// Enumeration fails at once, so a foreach over a Tabs instance throws before yielding
        /// anything.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            throw new System.NotImplementedException();
        }

        public string ID
        {
            get { throw new System.NotImplementedException(); }
        }

        /// <summary>
        /// Item is the default member named by DefaultMember, so indexed access from COM clients
        /// lands here and throws.
        /// </summary>
        public INRTFolder Item(object Index)
        {
            throw new System.NotImplementedException();
        }

        public void Refresh()
        {
            throw new System.NotImplementedException();
        }

        public void Remove(object IdOrIndexOrObject)
        {
            throw new System.NotImplementedException();
        }

        #endregion

        #region INRTFolders Members


        /// <summary>
        /// These members take and return IManFolder-typed values instead of INRTFolder, and follow
        /// the same throwing pattern.
        /// </summary>
        public bool CanContain(imObjectType ObjectType)
        {
            throw new System.NotImplementedException();
        }

        public bool Contains(IManFolder FolderToTestFor)
        {
            throw new System.NotImplementedException();
        }

        public bool Empty
        {
            get { throw new System.NotImplementedException(); }
        }

        public bool HasObjectID
        {
            get { throw new System.NotImplementedException(); }
        }

        public bool IsOperationAllowed(imFoldersOp Operation)
        {
            throw new System.NotImplementedException();
        }

        public IManFolder ItemByIndex(int Index)
        {
            throw new System.NotImplementedException();
        }

        public string ObjectID
        {
            get { throw new System.NotImplementedException(); }
        }

        public IManObjectType ObjectType
        {
            get { throw new System.NotImplementedException(); }
        }

        public bool Overflow
        {
            get { throw new System.NotImplementedException(); }
        }

        public void RemoveByIndex(int Index)
        {
            throw new System.NotImplementedException();
        }

        public void RemoveByObject(IManFolder FolderToRemove)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The parameter name matches the interface signature; it is never read.
        /// </summary>
        public void Sort(IManObjectSort __MIDL_0019)
        {
            throw new System.NotImplementedException();
        }

        #endregion
    }
}

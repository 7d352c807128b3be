/*
 * Holds the details of one document conflict as plain settable properties and has no logic of its
 * own, so callers fill it and read it back.
 */
using System.Runtime.InteropServices;
using System.Collections;
using System.Reflection;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>
    /// AutoDispatch gives COM clients an IDispatch-only class interface, so they bind to these
    /// properties by name at run time.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMember( "Name" )]
    [System.Serializable()]
    class OSDocumentConflict : IOSDocumentConflict
    {
        #region IOSDocumentConflict Members

        public eConflictType ConflictType
        {
            get;
            set;
        }

        public eChangeType ChangeType
        {
            get;
            set;
        }

        public string DatabaseName
        {
            get;
            set;
        }

        public double DocNum
        {
            get;
            set;
        }

        public int Version
        {
            get;
            set;
        }

        /// <summary>
        /// The folder properties use non-generic IEnumerable, so nothing here checks the element
        /// type.
        /// </summary>
        public IEnumerable AddedToFolders
        {
            get;
            set;
        }

        public IEnumerable RemovedFromFolders
        {
            get;
            set;
        }

        public IEnumerable AllContainingFolders
        {
            get;
            set;
        }

        public string AdditionalInfo
        {
            get;
            set;
        }

        public eOnUpdatedError OnUpdatedError
        {
            get;
            set;
        }

        #endregion
    }
}

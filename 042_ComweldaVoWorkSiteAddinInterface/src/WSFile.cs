/*
 * Describes one file: its folder and name, a file type, parent and root folder names, a wrapped
 * object, and flags such as ReadOnly, UndoCheckout and NewVersionOrDocument. Path and Name are
 * kept separately and FullName joins them, so the Path setter ends the folder in a separator and
 * strips a trailing copy of the name. That stripping compares against the current Name, so Name
 * has to be set before Path for it to apply. FullName's setter instead splits on the last
 * backslash and writes both fields directly, and most string setters trim while keeping null as
 * null.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    [Serializable]
    [ComVisible(true),
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSFile"),
    ClassInterface(ClassInterfaceType.None),
    DefaultMember("Name"),
    Guid("9275A2D5-1D2C-4bad-B2B9-E7EF8E7D206E")]
    public class WSFile : IWSFile
    {
        private string _sName;
        private string _sPath;
        private string _sFileType;
        /// <summary>
        /// Starts at 0; nothing in this class checks it against a list of types.
        /// </summary>
        private int _nSelectedFileTypeIndex;
        private object _oParent;
        private string _sParentName;
        private string _RootFolderName;
        private bool _ReadOnly;
        /// <summary>
        /// Arbitrary object exposed through Object and stored as given.
        /// </summary>
        private object _object;
        private bool _bUndoCheckout;
        private bool _bNewVersionOrDocument;
        private bool _bForceAutoversionAfterClose;
        private bool _bSyncFileModifyTime;
        private string _sDefaultDescription;

        public WSFile()
        {
            // Only these two are set here; the other flags start false and the strings null by
            // default.
            _ReadOnly = false;
            _nSelectedFileTypeIndex = 0;
        }

        //===================================================================
        public string Name
        {
            get { return _sName; }
            set { _sName = (value == null) ? value : value.Trim(); }
        }

        //===================================================================
        public object Object
        {
            get { return _object; }
            set { _object = value; }
        }

        //===================================================================
        public string Path
        {
            get { return _sPath; }
            set
            {
                // Null and empty values are stored after trimming and end the setter, so no
                // separator is appended to them.
                _sPath = (value == null) ? value : value.Trim();
                if (string.IsNullOrEmpty(_sPath)) return;

                // The last character of the trimmed input; it is taken again after any name is
                // stripped, and that value decides below whether a separator is appended.
                string ss = _sPath.Substring(_sPath.Length - 1, 1);

                // Strips the file name when the path already ends with it; e.g. Name "a.doc" and
                // Path "C:\dir\a.doc" give "C:\dir\". The EndsWith test is case-sensitive.
                if (_sName != null && _sName.Length > 0 && _sPath.EndsWith(_sName))
                {
                    int i = _sPath.LastIndexOf(@"\");
                    // Text after the last backslash; with no backslash, i is -1 and this is the
                    // whole path, so Path "a.doc" with Name "a.doc" ends up empty.
                    string tmp = _sPath.Substring(i + 1);
                    if (tmp.Length > 0)
                    {
                        tmp.Trim();
                        // Only an exact whole-segment match strips, so Path "C:\dir\xa.doc" with
                        // Name "a.doc" is kept and then gets a trailing backslash.
                        if (tmp.Equals(_sName))
                             _sPath = _sPath.Substring(0, i + 1);
                    }
                }
                // Appends a backslash unless the path already ends in \ or /; e.g. "C:\dir"
                // becomes "C:\dir\" while "C:/dir/" stays as is, and a path emptied by stripping
                // gets nothing.
                if (_sPath.Length>0 && (ss = _sPath.Substring(_sPath.Length - 1, 1)) != @"\" && ss != "/")
                {
                    _sPath = _sPath + @"\";
                }
            }
        }

        //===================================================================
        public string FullName
        {
            // Plain concatenation, e.g. "C:\dir\" + "a.doc"; a null field contributes nothing.
            get { return _sPath + _sName; }
            set
            {
                string sValue = (value == null) ? value : value.Trim();
                if (!string.IsNullOrEmpty(sValue))
                {
                    // Splits at the last backslash only; e.g. "C:\dir\a.doc" gives Path "C:\dir\"
                    // and Name "a.doc", while "C:/dir/a.doc" has no backslash and becomes the
                    // whole Name with an empty Path.
                    int i = sValue.LastIndexOf(@"\");
                    if (i >= 0)
                    {
                        // The fields are written directly, bypassing the Path and Name setters, so
                        // no name stripping or separator check runs.
                        _sPath = sValue.Substring(0, i + 1);
                        _sName = sValue.Substring(i + 1, sValue.Length - i - 1);
                    }
                    else
                    {
                        _sName = sValue;
                        _sPath = string.Empty;
                    }
                }
                else
                {
                    // Null, empty or all-space input clears both parts to empty strings rather
                    // than null.
                    _sPath = string.Empty;
                    _sName = string.Empty;
                }
            }
        }

        //===================================================================
        public string TempFileFullName
        { get; set; }

        //===================================================================
        public string FileType
        {
            get { return _sFileType; }
            set { _sFileType = (value == null) ? value : value.Trim(); }
        }

        //===================================================================
        public int SelectedFileTypeIndex
        {
            get { return _nSelectedFileTypeIndex; }
            set { _nSelectedFileTypeIndex = value; }
        }

        //===================================================================
        public object Parent
        {
            get { return _oParent; }
            set { _oParent = value; }
        }

        //===================================================================
        public string ParentName
        {
            get { return _sParentName; }
            set { _sParentName = (value == null) ? value : value.Trim(); }
        }

        //===================================================================
        public string RootFolderName
        {
            get { return _RootFolderName; }
            set { _RootFolderName = (value == null) ? value : value.Trim(); }
        }

        //===================================================================
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }
        //===================================================================
        public bool UndoCheckout
        {
            get { return _bUndoCheckout; }
            set { _bUndoCheckout = value; }
        }

        //===================================================================
        public bool NewVersionOrDocument
        {
            get { return _bNewVersionOrDocument; }
            set { _bNewVersionOrDocument = value; }
        }

        //===================================================================
        public bool ForceAutoversionAfterClose
        {
            get { return _bForceAutoversionAfterClose; }
            set { _bForceAutoversionAfterClose = value; }
        }

        //===================================================================
        public bool SyncFileModifyTime
        {
            get { return _bSyncFileModifyTime; }
            set { _bSyncFileModifyTime = value; }
        }

        //===================================================================

        public string DefaultDescription
        {
            get { return _sDefaultDescription; }
            // Unlike the other strings here, stored as given without trimming.
            set { _sDefaultDescription = value; }

        }
    }
}

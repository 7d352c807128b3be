/*
 * Answers whether a path is a WorkSite document by delegating to FileUtil. It also reads the
 * version ID stored in a file's extended profile, and GetObjectFromFilePath passes that ID on to
 * GetObjectByID.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using Com.Jaldenex.Worksite.IManExProfile;
    using Com.Jaldenex.WorkSite.weldaVo;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSUtility"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class WSUtility : IWSUtility
    {
        private FileUtil _fileUtil = new FileUtil();
        private const string EXPROFILE_VERPROF = "VERPROF";
        private const string EXPROFILE_VERID = "VERID";

        public object GetObjectByID(WSCache wsCache, string sObjectID)
        {
            return null;
        }

        /// <summary>
        /// Returns an empty string when no profile exists for the path. Otherwise it loads the
        /// profile and reads the VERID property from the VERPROF set, then converts it with
        /// ToString.
        /// </summary>
        internal string GetVersionIDFromFilePath(string FileFullName)
        {
            object Version = string.Empty;
            ExProfileClass lbkDocProps = new ExProfileClass();
            if (lbkDocProps.ProfileExists(FileFullName))
            {
                lbkDocProps.LoadFromFile(FileFullName, false);
                lbkDocProps.GetAdditionalProp("VERID", ref Version, "VERPROF");
            }
            return Version.ToString();
        }

        public object GetObjectFromFilePath(WSCache wsCache, string FileFullName)
        {
            // The ID may be empty when the file has no profile, and it is passed on unchanged.
            string sObjectID = this.GetVersionIDFromFilePath(FileFullName);
            return this.GetObjectByID(wsCache, sObjectID);
        }

        public bool IsWorkSiteFile(string FileFullName)
        {
            return this._fileUtil.IsWorkSiteDocument(FileFullName);
        }
    }
}

/*
 * Collects helpers for the Office add-in. They read options from the registry, read and write link
 * lists and local file size and modified time in profile files, and parse that time format back.
 * They also decide whether a document is checked out to the current user, fetch the
 * extension-to-type map from the preferred database for the current application mode, delete local
 * files, name the host Office application, and add document history entries. For the type map,
 * GetNewTypeList reads a per-server ReBuildTypeMap flag through GetOptionsofRegServer, calls
 * GetTypeExtMap, and then clears the flag through SetOptionsofRegServer. SetReBuildTypeMapOption
 * sets that flag. Most failures are logged and shown in a message box, and the method returns
 * null, false or an empty value instead of throwing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Net.NetworkInformation;


using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Excel;

using RenreDex;


using Com.Jaldenex.Worksite.IManExProfile;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using Com.Jaldenex.WorkSite.weldaVo;

using ExProfileClass = Com.Jaldenex.Worksite.IManExProfile.ExProfileClass;
using WSApplication = global::Jaldenex.Worksite.Common.WSApplication;
using WSMessageBox = Com.weldaVo.WorkSiteLib.WSMessageBox;
using WSExceptionType = Com.weldaVo.WorkSiteLib.ExceptionType;
using WSOptions = Com.weldaVo.WorkSiteAddinInterfaces.WSOptions;
using WSLogHelper = Com.weldaVo.WorkSiteLib.LogHelper;
using WSExceptionHelper = Com.weldaVo.WorkSiteLib.ExceptionHelper;
using HistEvent = Com.Jaldenex.WorkSite.weldaVo.HistEvent;
using Path = System.IO.Path;
using WSAttributeID = Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID;
using Constants = Com.Jaldenex.WorkSite.weldaVo.Constants;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class MiscUtil
    {
        #region NEW! Editable doc

        /// <summary>
        /// Returns true only when the registry value is exactly 1. Any other stored number, such as
        /// 2, gives false.
        /// </summary>
        private bool IsRegistryDisable2007ReplaceOriginal(bool defaultValue_)
        {
            bool result = defaultValue_;
            // The default is turned into a DWORD fallback, 1 for true and 0 for false. So when the
            // value is absent, the reader hands back the caller's default in the same 1/0 form.
            int nRegVal = defaultValue_ ? 1 : 0;

            // With no registry reader the fallback stays as it is, so the method simply returns
            // defaultValue_.
            if (_ReadRegCustom != null)
                nRegVal = (int)_ReadRegCustom.QueryDWORDValue("integration\\Options\\Disable2007ReplaceOriginal", (uint)nRegVal);

            if (nRegVal == 1)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }
        #endregion NEW! Editable doc
        #region Links
        /// <summary>
        /// Fills strArray with the link names stored as LINK1 to LINKn in the links section of the
        /// profile belonging to strFile. strArray is left untouched when the name is empty, when
        /// there is no profile, or when the count reads back as -1.
        /// </summary>
        internal void ExtractLinksInfoFromPrfFile(string strFile, ref string[] strArray)
        {
            if (string.IsNullOrEmpty(strFile))
            {
                return;
            }
            ExProfileClass objExProf = new ExProfileClass();
            if (objExProf.ProfileExists(strFile))
            {
                objExProf.LoadFromFile(strFile, false);
                // -1 is seeded before the read. A count of -1 afterwards is treated as having no
                // links, and the method returns before strArray is replaced.
                object objLinksCount = -1;
                objExProf.GetAdditionalProp(EXPROFILE_LINKSCOUNT, ref objLinksCount, EXPROFILE_LINKS);
                int iLinksCount = (int)objLinksCount;
                if (iLinksCount == -1)
                {
                    return;
                }
                // A count of 0 yields an empty array, which replaces whatever the caller passed
                // in.
                strArray = new string[iLinksCount];
                for (int i = 0; i < iLinksCount; ++i)
                {
                    // Link keys are numbered from 1, so index 0 reads LINK1. This matches the
                    // names written by WriteLinksInfoToPrfFile.
                    string strLinkName = "LINK" + (i + 1).ToString();
                    object objLinkName = String.Empty;
                    objExProf.GetAdditionalProp(strLinkName, ref objLinkName, EXPROFILE_LINKS);
                    strArray[i] = objLinkName.ToString();
                }
            }
        }

        /// <summary>
        /// Writes the count and LINK1 to LINKn into the links section of an existing profile. Null
        /// or empty input, or a file with no profile, writes nothing.
        /// </summary>
        internal void WriteLinksInfoToPrfFile(string strFile, string[] strArray)
        {
            if (strFile == null || strFile.Length == 0 || strArray == null)
            {
                return;
            }
            int iLength = strArray.Length;
            if (iLength <= 0)
            {
                return;
            }
            ExProfileClass objExProf = new ExProfileClass();
            if (objExProf.ProfileExists(strFile))
            {
                objExProf.LoadFromFile(strFile, false);
                // The count is stored as text. Entries beyond the new count that are left from an
                // earlier, longer list are not removed here. The count alone decides how many
                // ExtractLinksInfoFromPrfFile reads.
                objExProf.SetAdditionalProp(EXPROFILE_LINKSCOUNT, iLength.ToString(), EXPROFILE_LINKS);
                for (int i = 0; i < iLength; ++i)
                {
                    string strLinkName = "LINK" + (i + 1).ToString();
                    objExProf.SetAdditionalProp(strLinkName, strArray[i], EXPROFILE_LINKS);
                }
            }
        }

        #endregion Links]

        #region Conversion Utilities

        /// <summary>
        /// Parses the unpadded "year-month-dayThour:minute:second" text written by
        /// WriteLocalFileModTimeAndSizeToPRF. It starts from DateTime.MinValue (year 1, January 1,
        /// midnight) and adds each part. For example, "10-2-3T4:5:6" adds 9 years, 1 month and 2
        /// days, then 4 hours, 5 minutes and 6 seconds. A null input returns DateTime.MinValue. The
        /// result's Kind is Unspecified.
        /// </summary>
        DateTime ConvertToUTCModifiedTime(string sDateTime)
        {
            DateTime currDateTime = new DateTime();

            if (sDateTime == null)
                return currDateTime;

            int nPos = sDateTime.IndexOf(@"-");
            // Both the year and the month must end with "-". Otherwise the method throws instead
            // of returning a partial value.
            if (nPos < 0)
                throw new Exception("Unable to convert " + sDateTime + " to UTC format: Unrecognized format.");
            string sValue = sDateTime.Substring(0, nPos);
            // Year, month and day are added minus one because the starting value is already year
            // 1, month 1, day 1. Text that is not a number makes Convert.ChangeType throw, and
            // that exception reaches the caller.
            currDateTime = currDateTime.AddYears((int)Convert.ChangeType(sValue, typeof(int)) - 1);

            string sNextValue = sDateTime.Substring(nPos + 1);
            nPos = sNextValue.IndexOf(@"-");
            if (nPos < 0)
                throw new Exception("Unable to convert " + sDateTime + " to UTC format: Unrecognized format.");
            sValue = sNextValue.Substring(0, nPos);
            currDateTime = currDateTime.AddMonths((int)Convert.ChangeType(sValue, typeof(int)) - 1);

            sNextValue = sNextValue.Substring(nPos + 1);
            nPos = sNextValue.IndexOf(@"T");

            // Without a "T" the rest of the text is taken as the day alone, and the time stays at
            // midnight.
            if (nPos < 0)
            {
                currDateTime = currDateTime.AddDays((int)Convert.ChangeType(sNextValue, typeof(int)) - 1);
            }
            else
            {
                sValue = sNextValue.Substring(0, nPos);
                currDateTime = currDateTime.AddDays((int)Convert.ChangeType(sValue, typeof(int)) - 1);

                sNextValue = sNextValue.Substring(nPos + 1);
                nPos = sNextValue.IndexOf(@":");
                // Hours and minutes are each read only when a ":" follows them. With one colon, as
                // in "T4:5", the 4 becomes hours and the 5 is read as seconds, not minutes.
                if (nPos >= 0)
                {
                    sValue = sNextValue.Substring(0, nPos);
                    currDateTime = currDateTime.AddHours((int)Convert.ChangeType(sValue, typeof(int)));
                    sNextValue = sNextValue.Substring(nPos + 1);
                }

                nPos = sNextValue.IndexOf(@":");
                if (nPos >= 0)
                {
                    sValue = sNextValue.Substring(0, nPos);
                    currDateTime = currDateTime.AddMinutes((int)Convert.ChangeType(sValue, typeof(int)));
                    sNextValue = sNextValue.Substring(nPos + 1);
                }

                // Whatever follows the last colon is read as seconds. An empty tail, as in
                // "T4:5:", adds nothing.
                if (sNextValue.Length > 0)
                {
                    currDateTime = currDateTime.AddSeconds((int)Convert.ChangeType(sNextValue, typeof(int)));
                }
            }

            return currDateTime;
        }

        #endregion

        /// <summary>
        /// Returns the DNS host name in upper case, the same form UpdateDocumentHistory records as
        /// the machine name.
        /// </summary>
        public string GetMyComputerName()
        {
            string sComputerName = System.Net.Dns.GetHostName();
            sComputerName = sComputerName.ToUpperInvariant();
            return sComputerName;
        }

        /// <summary>
        /// Returns the install root known to the registry reader, or an empty string when there is
        /// no reader.
        /// </summary>
        public string GetInstallPath()
        {
            string installPath = string.Empty;
            if (_ReadRegCustom != null)
            {
                installPath = _ReadRegCustom.InstallRootPath;
            }
            return installPath;
        }

        /// <summary>
        /// Returns the install language known to the registry reader, or an empty string when there
        /// is no reader.
        /// </summary>
        public string GetInstallLanguage()
        {
            string installLanguage = string.Empty;
            if (_ReadRegCustom != null)
            {
                installLanguage = _ReadRegCustom.InstallLanguage;
            }
            return installLanguage;
        }

        /// <summary>
        /// The result depends only on sFullName: false for a null or empty name, true otherwise.
        /// wsCache is not read.
        /// </summary>
        private bool GetDisableReplaceOrig(Com.weldaVo.WorkSiteAddinInterfaces.WSCache wsCache, string sFullName)
        {
            if (sFullName == null || sFullName.Length == 0)
            {
                return false; //can't find doc if no doc name
            }
            return true;
        }

        /// <summary>
        /// True only for a file that exists and whose full path contains ".tmp" anywhere. The test
        /// is case-sensitive, so "a.tmp.docx" matches but "A.TMP" does not.
        /// </summary>
        internal bool IsTempFile(string fileName)
        {
            if (fileName == null || fileName.Length == 0)
            {
                return false;
            }

            if (!System.IO.File.Exists(fileName))
            {
                return false;
            }

            if (fileName.Contains(".tmp"))
            {
                return true;
            }
            return false;
        }

        #region Process Name

        /// <summary>
        /// Strips the folder part, then either the version suffix or the extension. Null or empty
        /// input is returned unchanged.
        /// </summary>
        internal string GetFileNameOnly(string fullName)
        {
            if (fullName == null || fullName.Length == 0)
            {
                return fullName;
            }

            string srtnVal = fullName;

            //remove the path name
            int iPos = fullName.LastIndexOf("\\");
            if (iPos >= 0)
            {
                srtnVal = srtnVal.Substring(iPos + 1);
            }

            // remove the version part if the file is a WorkSite document
            if (_fileUtil.IsWorkSiteDocument(fullName))
            {
                // The last "(" is used, so a name containing earlier brackets keeps them and loses
                // only the final bracketed tail and anything after it.
                int iVerPos = srtnVal.LastIndexOf("(");
                if (iVerPos >= 0)
                {
                    srtnVal = srtnVal.Substring(0, iVerPos);
                }
                else  //Try to remove the extension
                {
                    iVerPos = srtnVal.LastIndexOf(".");
                    if (iVerPos >= 0)
                        srtnVal = srtnVal.Substring(0, iVerPos);
                }

            }
            //remove the file extension
            else
            {
                // Only the last extension is removed, so "archive.tar.gz" becomes "archive.tar".
                iPos = srtnVal.LastIndexOf(".");
                if (iPos >= 0)
                {
                    srtnVal = srtnVal.Substring(0, iPos);
                }
            }
            return srtnVal;
        }

        #endregion Process Name

        #region CheckedOutByMe

        /// <summary>
        /// True only when the checkout user ID equals the session user ID, ignoring case, and the
        /// checkout file exists and is not read-only. This overload does not clear CannotContinue.
        /// It sets it only on failure, so a caller's earlier value survives a normal result.
        /// </summary>
        internal bool IsCheckedOutByMe(Com.weldaVo.WorkSiteAddinInterfaces.WSCache wsCache, IManDocument doc, ref bool CannotContinue)
        {
            try
            {
                if (doc == null)
                {
                    return false;
                }

                string sLoggedInUserID = doc.Database.Session.UserID;
                // The attribute is read with "as string", so a missing or non-string value gives
                // null, and the method returns false.
                string sCheckoutID = doc.GetAttributeValueByID(WSAttributeID.wsCheckOutUserID) as string;

                if ((sCheckoutID != null) && (sLoggedInUserID != null) && sCheckoutID.Equals(sLoggedInUserID, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(doc.CheckoutPath) &&
                    ((File.GetAttributes(doc.CheckoutPath) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly))
                    return true;
                else
                    return false;
            }
            catch (Exception E)
            {
                WSLogHelper.PublishException(WSExceptionType.Error, E);
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    // The message identifies the document as number_version(database name). That
                    // text replaces the "%1" placeholder in the localized error.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(doc.Number);
                    sb.Append("_");
                    sb.Append(doc.Version.ToString());
                    sb.Append("(");
                    sb.Append(doc.Database.Name);
                    sb.Append(")");

                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOCCHECKEDOUTBYME.Replace("%1", sb.ToString()) + Environment.NewLine, E.GetType().ToString() + Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
                // CannotContinue is set to true after any exception, so the caller can tell a
                // failure apart from a plain "not checked out" false.
                CannotContinue = true; //exception -> skip checkin
            }
            return false;
        }

        /// <summary>
        /// Resolves sDocID through GetObjectByID and defers to the document overload.
        /// CannotContinue is reset to false first, so it ends true only if a lookup or check fails.
        /// </summary>
        internal bool IsCheckedOutByMe(Com.weldaVo.WorkSiteAddinInterfaces.WSCache wsCache, string sDocID, ref bool CannotContinue)
        {
            try
            {
                CannotContinue = false; //Clear 
                // An ID that does not resolve to an IManDocument returns false, with
                // CannotContinue left false.
                IManDocument doc = GetObjectByID(wsCache, sDocID) as IManDocument;
                if (doc == null)
                {
                    return false;
                }
                return IsCheckedOutByMe(wsCache, doc, ref CannotContinue);
            }
            catch (Exception E)
            {
                WSLogHelper.PublishException(WSExceptionType.Error, E);
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOCCHECKEDOUTBYME.Replace("%1", sDocID) + Environment.NewLine, E.GetType().ToString() + Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
                CannotContinue = true; //exception -> skip checkin
            }
            return false;
        }


        #endregion CheckedOutByMe
        #region GetTypeMapExt

        /// <summary>
        /// Returns the type list for extensionList from the type map manager. bRegenTypeMap selects
        /// the rebuild call in online and cached-offline modes. Mobile mode never rebuilds. Any
        /// other mode, or a failure inside either branch, returns null.
        /// </summary>
        public string[] GetTypeExtMap(string[] extensionList, bool bRegenTypeMap)
        {
            string[] typeBackList = null;
            try
            {
                WSApplication wsApp = WSApplication.GetWSApplication();
                Com.Jaldenex.Worksite.iManExt.enumAppMode appMode = wsApp.ApplicationMode;

                if (appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.ONLINE || appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.OFFLINE_CACHED)
                {
                    try
                    {
                        // The first session's preferred database is used. Errors here are
                        // swallowed by the inner catch, so they produce null without a message
                        // box.
                        INRTDatabase pNRTDatabase = ((INRTSessions)((INRTDMS)wsApp.DMS).Sessions).Item(1).PreferredDatabase;

                        if (pNRTDatabase != null)
                        {
                            // The rebuild call exists only on ITypeExtMapMan2, hence the different
                            // interface for each branch.
                            if (bRegenTypeMap)
                            {
                                ITypeExtMapMan2 TypeExtMapMan = new TypeExtMapManClass();
                                typeBackList = (string[])TypeExtMapMan.ReBuildAndGetTypeList(pNRTDatabase, extensionList);
                            }
                            else
                            {
                                ITypeExtMapMan TypeExtMapMan = new TypeExtMapManClass();
                                typeBackList = (string[])TypeExtMapMan.GetTypeList(pNRTDatabase, extensionList);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else if (appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.MOBILE)
                {
                    try
                    {
                        // Each database of the portable session is tried in turn, stopping at the
                        // first whose list holds any non-empty type. If none qualifies, the last
                        // database's all-empty list is returned, or null when there are no
                        // databases.
                        iPortable.INRTSession nrtPortableSession = wsApp.PortableSession as iPortable.INRTSession;
                        ITypeExtMapMan TypeExtMapMan = new TypeExtMapManClass();
                        //try to get the type from all the data bases
                        foreach (INRTDatabase db in nrtPortableSession.Databases)
                        {
                            typeBackList = (string[])TypeExtMapMan.GetTypeList(db, extensionList);
                            bool bAllEmpty = true;
                            foreach (string type in typeBackList)
                            {
                                if (!String.IsNullOrEmpty((type)))
                                {
                                    bAllEmpty = false;
                                    break;
                                }
                            }
                            if (!bAllEmpty)
                                break;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception E)
            {
                // Failures outside the inner blocks, such as getting the application, are logged
                // twice and shown to the user. The result is then the null set at the start.
                WSLogHelper.PublishException(WSExceptionType.Error, E);
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_GETTYPEMAP + Environment.NewLine, E.GetType().ToString() + Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
                _logEvent.LogErrorEvent(E.ToString());
            }
            return typeBackList;
        }
        /// <summary>
        /// Decides whether a rebuild is due and fetches the type list. In online and cached-offline
        /// modes it reads the ReBuildTypeMap DWORD for the preferred server and database. A value
        /// of exactly 1 requests a rebuild. Mobile mode always asks without a rebuild.
        /// </summary>
        public string[] GetNewTypeList(string[] extensionList)
        {
            string[] typeBackList = null;
            try
            {
                WSApplication app = WSApplication.GetWSApplication();
                INRTDatabase pNRTDatabase = null;

                Com.Jaldenex.Worksite.iManExt.enumAppMode appMode = app.ApplicationMode;

                if (appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.ONLINE || appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.OFFLINE_CACHED)
                {
                    string serverName = "";
                    pNRTDatabase = GetPreferredDbAndServer(ref serverName);
                    if (pNRTDatabase == null)
                        return typeBackList;

                    string dmsName = pNRTDatabase.Name;

                    // With an empty server or database name no registry lookup is made, and null
                    // is returned. This also means a rebuild request cannot be seen for such a
                    // session.
                    if (!(String.IsNullOrEmpty(serverName) || String.IsNullOrEmpty(dmsName)))
                    {
                        int bReBuildTypeMap = 0;
                        // The key is per server and per database under the current user. For
                        // server "S" and database "D" it ends in "RegisteredServers\S\D".
                        string keyName = "Software\\Jaldenex\\WorkSite\\8.0\\Common\\Login\\RegisteredServers\\" + serverName + "\\" + dmsName;
                        // GetOptionsofRegServer creates the key and writes 0 when the value is
                        // absent. A first call therefore stores 0, and no rebuild happens.
                        object valObj = GetOptionsofRegServer(keyName, "ReBuildTypeMap", Microsoft.Win32.RegistryValueKind.DWord);
                        if (valObj != null)
                            bReBuildTypeMap = (int)valObj;
                        bool bRegenTypeMap = false;
                        if (bReBuildTypeMap == 1)
                            bRegenTypeMap = true;

                        typeBackList = GetTypeExtMap(extensionList, bRegenTypeMap);

                        // The flag is cleared only after a rebuild returned a list. So a failed
                        // rebuild, which returns null, leaves it at 1 and is retried on the next
                        // call.
                        if (bRegenTypeMap && typeBackList != null)
                        {
                            SetOptionsofRegServer(keyName, "ReBuildTypeMap", Microsoft.Win32.RegistryValueKind.DWord, 0);
                        }
                    }
                }
                else if (appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.MOBILE)
                {
                    typeBackList = GetTypeExtMap(extensionList, false);
                }
            }
            catch (Exception E)
            {
                WSLogHelper.PublishException(WSExceptionType.Error, E);
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_GETTYPEMAP + Environment.NewLine, E.GetType().ToString() + Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
                _logEvent.LogErrorEvent(E.ToString());
            }
            return typeBackList;

        }
        /// <summary>
        /// Returns the preferred database for the current mode, or null. serverName is filled only
        /// in online and cached-offline modes. In mobile mode it keeps the caller's value, which is
        /// "" for every caller here.
        /// </summary>
        private INRTDatabase GetPreferredDbAndServer(ref string serverName)
        {
            INRTDatabase pNRTDatabase = null;

            WSApplication wsApp = WSApplication.GetWSApplication();
            Com.Jaldenex.Worksite.iManExt.enumAppMode appMode = wsApp.ApplicationMode;

            if (appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.ONLINE || appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.OFFLINE_CACHED)
            {
                try
                {
                    INRTDMS pNRTDMS = (INRTDMS)wsApp.DMS;
                    // Both the database and the server name come from the first session, so they
                    // describe the same login.
                    pNRTDatabase = ((INRTSessions)pNRTDMS.Sessions).Item(1).PreferredDatabase;
                    serverName = ((INRTSessions)pNRTDMS.Sessions).Item(1).ServerName;
                }
                catch
                {
                }
            }
            else if (appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.MOBILE)
            {
                try
                {
                    object pDbObj = (WSApplication.GetWSApplication().PortableSession as iPortable.INRTSession).PreferredDatabase;
                    pNRTDatabase = pDbObj as INRTDatabase;
                }
                catch
                {
                }
            }

            return pNRTDatabase;
        }
        /// <summary>
        /// Returns what GetExtWithMultipleTypes reports for the preferred database in any mode
        /// where one can be found, or null when none is found. Failures are logged and shown.
        /// </summary>
        public string[] GetExtWithAmbigousTypes()
        {
            string[] ambigousExt = null;
            try
            {
                INRTDatabase pNRTDatabase = null;

                string serverName = "";
                pNRTDatabase = GetPreferredDbAndServer(ref serverName);
                if (pNRTDatabase != null)
                {
                    ITypeExtMapMan2 TypeExtMapMan = new TypeExtMapManClass();
                    ambigousExt = (string[])TypeExtMapMan.GetExtWithMultipleTypes(pNRTDatabase);
                }

            }
            catch (Exception E)
            {
                WSLogHelper.PublishException(WSExceptionType.Error, E);
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_GETTYPEMAP + Environment.NewLine, E.GetType().ToString() + Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
                _logEvent.LogErrorEvent(E.ToString());
            }
            return ambigousExt;
        }
        /// <summary>
        /// Reads a value under HKEY_CURRENT_USER\keyName. A missing key is created first, and a
        /// missing value is first written as 0 and then re-read. The handle is always closed, and
        /// any exception yields whatever had been read so far, usually null.
        /// </summary>
        private object GetOptionsofRegServer(string keyName, string valueName, Microsoft.Win32.RegistryValueKind valueType)
        {
            Microsoft.Win32.RegistryKey keyWSOption = null;
            object value = null;
            try
            {
                // Open WorkSite Options key
                keyWSOption = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName);
                if (keyWSOption == null)
                {
                    // The key is created with write access so SetOptionsofRegServer, which only
                    // opens existing keys, can write the default below.
                    keyWSOption = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyName, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                value = keyWSOption.GetValue(valueName);
                if (value == null)
                {
                    //set the default value
                    SetOptionsofRegServer(keyName, valueName, valueType, 0);
                    value = keyWSOption.GetValue(valueName);
                }
            }
            catch
            {
            }
            finally
            {
                if (keyWSOption != null)
                    keyWSOption.Close();
            }
            return value;
        }

        /// <summary>
        /// Stores 1 or 0 in the per-server and per-database ReBuildTypeMap value that
        /// GetNewTypeList reads. It acts only in online and cached-offline modes, and any failure
        /// is ignored.
        /// </summary>
        public void SetReBuildTypeMapOption(bool bReBuildTypeMap)
        {
            WSApplication wsApp = WSApplication.GetWSApplication();
            INRTDatabase pNRTDatabase = null;

            Com.Jaldenex.Worksite.iManExt.enumAppMode appMode = wsApp.ApplicationMode;

            if (appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.ONLINE || appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.OFFLINE_CACHED)
            {
                try
                {
                    string serverName = "";
                    pNRTDatabase = GetPreferredDbAndServer(ref serverName);
                    if (pNRTDatabase != null)
                    {
                        string dmsName = pNRTDatabase.Name;
                        if (!(String.IsNullOrEmpty(serverName) || String.IsNullOrEmpty(dmsName)))
                        {
                            string keyName = "Software\\Jaldenex\\WorkSite\\8.0\\Common\\Login\\RegisteredServers\\" + serverName + "\\" + dmsName;
                            int val = 1;
                            if (!bReBuildTypeMap)
                                val = 0;
                            SetOptionsofRegServer(keyName, "ReBuildTypeMap", Microsoft.Win32.RegistryValueKind.DWord, val);
                        }
                    }
                }
                catch
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Writes to an existing key only. When the key is absent, OpenSubKey returns null, the
        /// SetValue call fails inside the try, and nothing is written. Keys are created by
        /// GetOptionsofRegServer.
        /// </summary>
        private void SetOptionsofRegServer(string keyName, string valueName, Microsoft.Win32.RegistryValueKind valueType, object value)
        {
            Microsoft.Win32.RegistryKey keyWSOption = null;
            try
            {
                // Open WorkSite Options key
                keyWSOption = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName, true);
                keyWSOption.SetValue(valueName, value, valueType);
                keyWSOption.Close();
            }
            catch
            {
                // The handle is closed on the failure path too, so a failed write does not leak
                // it.
                if (keyWSOption != null)
                    keyWSOption.Close();
            }
        }
        #endregion GetTypeMapExt
        /// <summary>
        /// Reports true for any cache. No network check is made.
        /// </summary>
        private bool CheckNetworkState(Com.weldaVo.WorkSiteAddinInterfaces.WSCache oWsCache)
        {
            return true;
        }

        internal string GetUserFilePath(string applicationName)
        {
            // Result is %APPDATA%\Jaldenex\Worksite\<applicationName>. The folder is created if
            // needed. Returns null after showing an error.
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            path += @"\Jaldenex\Worksite\" + applicationName;
            try
            {
                if (!Directory.Exists(path))
                {
                    // CreateDirectory also creates any missing parent folders, so a fresh profile
                    // gets the whole chain.
                    Directory.CreateDirectory(path);
                }
                return path;
            }
            catch (Exception E)
            {
                WSLogHelper.PublishException(WSExceptionType.Error, E);
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_GETUSERFILEPATH + Environment.NewLine, E.GetType().ToString() + Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
                _logEvent.LogErrorEvent(E.ToString());
            }
            return null;
        }

        /// <summary>
        /// Picks a base folder and returns it with a "logs" subfolder, created if missing. A null
        /// or empty Path falls back to GetUserFilePath. If that also fails, a folder derived from
        /// the parent of ApplicationData is used. Any exception is logged, and null is returned.
        /// </summary>
        internal string GetJaldenexLogFilePath(string Path, string appName)
        {
            try
            {
                //logging path null
                if (Path == null || Path.Length == 0)
                {
                    // Inside this method Path is the string parameter, not the System.IO.Path
                    // alias.
                    Path = GetUserFilePath(appName);
                }

                if (Path == null)
                {
                    Path = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    int index = Path.LastIndexOf(@"\");
                    if (index == Path.Length)
                    {
                        Path = Path.Substring(0, index - 1);
                    }
                    Path = Path.Substring(0, Path.LastIndexOf(@"\"));
                    Path = Path + @"Temp\WorkSite\";
                }

                if (Path.LastIndexOf(@"\") != Path.Length)
                {
                    Path = Path + @"\";
                }
                // The returned path ends in a backslash, so callers can append a file name
                // directly.
                Path = Path + @"logs\";

                if (Directory.Exists(Path))
                {
                    return Path;
                }
                else
                {
                    Directory.CreateDirectory(Path);
                    return Path;
                }
            }
            catch (Exception E)
            {
                _logEvent.LogErrorEvent(E.ToString());
            }
            return null;
        }

        #region Delete of File(s)

        /// <summary>
        /// Deletes a local file after optionally delinking its profile. Returns true whenever the
        /// file existed, even if it was in use and left in place. Returns false when it did not
        /// exist or when any step threw, after showing an error.
        /// </summary>
        internal bool DeleteWorkSiteFile(string fileFullName, bool DeleteProfile, bool ForceDelete)
        {
            try
            {
                if (System.IO.File.Exists(fileFullName))
                {
                    // The profile is delinked before the delete because it is loaded from the
                    // file, which must still exist.
                    if (DeleteProfile)
                    {
                        ExProfileClass fileProf = new ExProfileClass();
                        fileProf.LoadFromFile(fileFullName, false);
                        fileProf.Delink(ForceDelete);
                    }

                    if (ForceDelete)
                    {
                        // Clearing the attributes to Normal removes read-only, which would
                        // otherwise make File.Delete fail.
                        System.IO.File.SetAttributes(fileFullName, FileAttributes.Normal);
                    }

                    // A file in use is skipped silently, and the method still reports true.
                    if (!_fileUtil.IsFileInUse(fileFullName))
                    {
                        System.IO.File.Delete(fileFullName);
                    }

                    return true;
                }
            }
            catch (Exception E)
            {
                WSLogHelper.PublishException(WSExceptionType.Information, E);
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOCDELETE.Replace("%1", fileFullName) + Environment.NewLine, E.GetType().ToString() + Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
                _logEvent.LogInformationEvent(E.Message);
            }
            return false;
        }

        /// <summary>
        /// Same steps and results as DeleteWorkSiteFile, callable without an instance. Because it
        /// is static, _fileUtil and _logEvent must be static members shared by all instances.
        /// </summary>
        internal static bool DeleteWorkSiteFileStatic(string fileFullName, bool DeleteProfile, bool ForceDelete)
        {
            try
            {
                if (System.IO.File.Exists(fileFullName))
                {
                    if (DeleteProfile)
                    {
                        ExProfileClass fileProf = new ExProfileClass();
                        fileProf.LoadFromFile(fileFullName, false);
                        fileProf.Delink(ForceDelete);
                    }

                    if (ForceDelete)
                    {
                        System.IO.File.SetAttributes(fileFullName, FileAttributes.Normal);
                    }

                    if (!_fileUtil.IsFileInUse(fileFullName))
                    {
                        System.IO.File.Delete(fileFullName);
                    }

                    return true;
                }
            }
            catch (Exception E)
            {
                WSLogHelper.PublishException(WSExceptionType.Information, E);
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOCDELETE.Replace("%1", fileFullName) + Environment.NewLine, E.GetType().ToString() + Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
                _logEvent.LogInformationEvent(E.Message);
            }
            return false;
        }

        #endregion Delete of File(S)



        #region Application Name

        /// <summary>
        /// Names the host through SetupApplication. Word is checked first, then Excel, PowerPoint
        /// and Visio, and the first one set wins. An empty string means none of them is set.
        /// </summary>
        internal string GetApplicationName(object applicationObject)
        {
            SetupApplication(applicationObject);
            if (wordApplication != null)
            {
                return wordApplication.Name;
            }
            else if (excelApplication != null)
            {
                return excelApplication.Name;
            }
            else if (powerPointApplication != null)
            {
                return powerPointApplication.Name;
            }
            else if (visioApplication != null)
            {
                // Visio's product name is prefixed with "Microsoft " unless it already contains
                // that exact word. The check is case-sensitive.
                if (!visioApplication.ProductName.Contains("Microsoft"))
                {
                    return "Microsoft " + visioApplication.ProductName;
                }
                else
                    return visioApplication.ProductName;
            }
            return "";
        }

        /// <summary>
        /// Names the host from the module behind the window returned by GetHWnd. The window's
        /// HINSTANCE is read and its module file name looked up, using a 256-character buffer. An
        /// empty string comes back when either lookup gives 0.
        /// </summary>
        internal static string GetStaticApplicationName(object applicationObject)
        {
            int hinst = NativeMethods.GetWindowLong(GetHWnd(), NativeMethods.GetWindowLongOffsets.HINSTANCE);

            if (hinst != 0)
            {
                StringBuilder moduleInfo = new StringBuilder(256);
                uint res = NativeMethods.GetModuleFileName(hinst, moduleInfo, moduleInfo.Capacity);
                if (res > 0)
                {
                    string mdlStr = System.IO.Path.GetFileNameWithoutExtension(moduleInfo.ToString());

                    // The module base name decides first. "wwlib" maps to WINWORD and "ppcore" to
                    // POWERPNT, ignoring case. Any other non-empty name is upper-cased as it is,
                    // so "excel" gives "EXCEL".
                    if (string.Compare(mdlStr, "wwlib", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return "WINWORD";
                    }
                    else if (string.Compare(mdlStr, "ppcore", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return "POWERPNT";
                    }
                    else if (!string.IsNullOrEmpty(mdlStr))
                    {
                        return mdlStr.ToUpper();
                    }
                    else
                    {
                        // The type tests on applicationObject are reached only when the module
                        // base name is empty.
                        if (applicationObject is Microsoft.Office.Interop.Visio.Application)
                        {
                            return "VISIO";
                        }
                        else if (applicationObject is Microsoft.Office.Interop.Excel.Application)
                        {
                            return "EXCEL";
                        }
                        else if (applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                        {
                            return "POWERPNT";
                        }
                        else if (applicationObject is Microsoft.Office.Interop.Word.Application)
                        {
                            return "WINWORD";
                        }
                    }
                }
            }

            return string.Empty;
        }
        #endregion Application Name

        #region Preserve Old Version

        /// <summary>
        /// Returns the Common PreserveOldVersion option as a number, for example "2" gives 2. The
        /// result is 0 when there are no options, the text is empty, or it is not a number.
        /// Conversion errors are logged, not shown.
        /// </summary>
        internal int GetPreserveOldVersionInfo()
        {
            if (_wsOptions == null)
            {
                return 0;
            }
            string preserveInfo = GetOptionValue("Common", "PreserveOldVersion", "0");
            try
            {
                if (!string.IsNullOrEmpty(preserveInfo))
                {
                    return (int)Convert.ChangeType(preserveInfo, typeof(int));
                }
            }
            catch (Exception E)
            {
                _logEvent.LogErrorEvent(E.ToString());
            }
            return 0;
        }

        #endregion

        #region WriteLocalFileModTimeAndSizePRF
        /// <summary>
        /// Records the local file's size and last write time in its profile. It does nothing for an
        /// empty name, a missing file or a file without a profile.
        /// </summary>
        internal void WriteLocalFileModTimeAndSizeToPRF(string sLocation)
        {
            if (string.IsNullOrEmpty(sLocation))
            {
                return;
            }

            if (!System.IO.File.Exists(sLocation))
            {
                return;
            }

            ExProfileClass objExProf = new ExProfileClass();

            if (objExProf.ProfileExists(sLocation))
            {
                objExProf.LoadFromFile(sLocation, false);

                //Get the file size
                FileInfo fileInfo = new FileInfo(sLocation);
                long lFileSize = fileInfo.Length;

                // The size is stored in bytes as decimal text in the document profile section.
                objExProf.SetAdditionalProp(EXPROFILE_FILESIZE, Convert.ToString(lFileSize), EXPROFILE_DOCPROF);
                DateTime fileInfoUtcDT = fileInfo.LastWriteTimeUtc;
                // The parts are written unpadded with whole seconds, so 9:05:07 becomes "T9:5:7"
                // and fractions are dropped. ConvertToUTCModifiedTime reads this exact layout
                // back.
                string _ConvertedDatestring = string.Format("{0}-{1}-{2}T{3}:{4}:{5}", fileInfoUtcDT.Year, fileInfoUtcDT.Month, fileInfoUtcDT.Day, fileInfoUtcDT.Hour, fileInfoUtcDT.Minute, fileInfoUtcDT.Second);
                objExProf.SetAdditionalProp(EXPROFILE_LOCALFILEMODIFIEDTIME, _ConvertedDatestring, EXPROFILE_VERPROF);
            }
        }
        #endregion WriteLocalFileModTimeAndSizePRF
        /// <summary>
        /// Replaces every path-illegal character, along with ';', tab and NUL, with a space,
        /// keeping the length. Replace swaps all copies of the found character at once. For
        /// example, "a/b:c/d" becomes "a b:c d" on the first pass and "a b c d" on the second, and
        /// the loop ends when none are left.
        /// </summary>
        private void GetLimitedReplacedString(ref string fileName)
        {
            int iReplaceIndex = -1;

            char[] replacedChar = { '\\', '/', ':', '*', '?', '<', '>', '"', '|', ';', '\t', '\0' };

            while ((iReplaceIndex = fileName.IndexOfAny(replacedChar)) != -1)
            {
                fileName = fileName.Replace(fileName.Substring(iReplaceIndex, 1), " ");
            }
        }

        #region Interop Utilities

        /// <summary>
        /// Finds the document for sFileName through GetDocumentFromFilename and records eHistEvent
        /// with default arguments. No entry is added when no document is found, and errors are only
        /// logged, with a tag naming this method.
        /// </summary>
        internal static void UpdateDocumentHistoryGivenFileName(object application, string sFileName, HistEvent eHistEvent)
        {
            try
            {
                NRTDocument doc = GetDocumentFromFilename(sFileName);
                if (doc != null)
                {
                    UpdateDocumentHistory(application, doc, eHistEvent);
                }
            }
            catch (Exception E)
            {
                _logEvent.LogErrorEvent(E.ToString() + "[OnlineOps][UpdateDocumentHistoryGivenFileName]");
            }
        }

        /// <summary>
        /// Defaults the application name to empty, so the full overload works it out from the host.
        /// </summary>
        internal static void UpdateDocumentHistory
        (
            object application,
            NRTDocument oWeldaVoDoc,
            HistEvent eHistEvent
        )
        {
            UpdateDocumentHistory(application, oWeldaVoDoc, eHistEvent, String.Empty);
        }

        internal static void UpdateDocumentHistory
        (
            object application,
            NRTDocument oWeldaVoDoc,
            HistEvent eHistEvent,
            string sAppName
        )
        {
            // Defaults the printed page count to 0.
            UpdateDocumentHistory(application, oWeldaVoDoc, eHistEvent, sAppName, 0);
        }

        internal static void UpdateDocumentHistory
        (
            object application,
            NRTDocument oWeldaVoDoc,
            HistEvent eHistEvent,
            string sAppName,
            int iPagePrinted
        )
        {
            // Defaults the history comment to empty.
            UpdateDocumentHistory(application, oWeldaVoDoc, eHistEvent, sAppName, iPagePrinted, String.Empty);
        }

        /// <summary>
        /// Adds one history entry. An empty sAppName is resolved through GetStaticApplicationName,
        /// and the localized unknown-mode text is used if that also comes back empty. The machine
        /// is recorded as the upper-cased host name, as in GetMyComputerName.
        /// </summary>
        internal static void UpdateDocumentHistory
        (
            object application,
            NRTDocument oWeldaVoDoc,
            HistEvent eHistEvent,
            string sAppName,
            int iPagePrinted,
            string sComment
        )
        {
            try
            {
                NRTHistoryList pHistory = oWeldaVoDoc.HistoryList;
                if (pHistory != null && String.IsNullOrEmpty(sAppName))
                {
                    sAppName = GetStaticApplicationName(application);
                    if (string.IsNullOrEmpty(sAppName))
                    {
                        sAppName = Properties.LocalizableResources.AppMode_Unknown;
                    }
                }


                // The second argument is always 0 and the trailing fields are empty or null. Only
                // the event, page count, application name, comment and machine vary between calls.
                pHistory.Add
                (
                    eHistEvent,
                    0,
                    iPagePrinted,
                    sAppName,
                    sComment,
                    System.Net.Dns.GetHostName().ToUpperInvariant(),
                    String.Empty,
                    String.Empty,
                    null,
                    null,
                    null
                );
            }
            catch (Exception E)
            {
                // History failures are logged without a message box, so the caller's operation
                // goes on.
                _logEvent.LogErrorEvent(E.ToString() + "[OnlineOps][UpdateDocumentHistory]");
            }
        }

        #endregion Interop Utilities
    }
}

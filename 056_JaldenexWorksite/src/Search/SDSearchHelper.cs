/*
 * Runs document and workspace searches through a document-management session and reads the user's
 * checked-out list, worklist and folder contents. All of it reads the session, the DMS object and
 * the selected folder from one context collection given to the constructor. Each public search
 * checks its inputs, then calls ProfileSearch or WorkspaceSearch. These get a session from
 * GetSession, which also applies the user's "all versions" registry setting. They build the
 * database list, require search rights on every database, and only then query the server. Failures
 * are shown to the user as error messages, and the caller gets null.
 */
using System;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Microsoft.Win32;
using Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Windows.Properties;

namespace Jaldenex.Worksite.Search
{
    public class SDSearchHelper
    {

        #region Public methods
        /// <summary>
        /// Returns null without any message when no parameters are given; otherwise every database
        /// of the session is searched.
        /// </summary>
        public IManContents DoSearch(IManProfileSearchParameters profileSearchParameters_)
        {
            IManContents result = null;

            try
            {
                if (profileSearchParameters_ != null)
                {
                    // A null database list tells ProfileSearch to collect the names of all
                    // databases in the session.
                    result = ProfileSearch(null, m_contexts, profileSearchParameters_);
                }
            }
            catch (System.Runtime.InteropServices.COMException cEx)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, cEx.Message);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Same as the single-argument overload, but when databases is non-null only the named
        /// databases are searched and rights-checked.
        /// </summary>
        public IManContents DoSearch(IManStrings databases, IManProfileSearchParameters profileSearchParameters_)
        {
            IManContents result = null;

            try
            {
                if (profileSearchParameters_ != null)
                {
                    result = ProfileSearch(databases, m_contexts, profileSearchParameters_);
                }
            }
            catch (System.Runtime.InteropServices.COMException cEx)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, cEx.Message);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Both parameter sets must be present; if either is null the method returns null without
        /// searching or showing an error.
        /// </summary>
        public IManFolders DoSearch(IManProfileSearchParameters profileSearchParameters_,
            IManWorkspaceSearchParameters workspaceSearchParameters_)
        {
            IManFolders result = null;

            try
            {
                if (profileSearchParameters_ != null && workspaceSearchParameters_ != null)
                {
                    result = WorkspaceSearch(null, m_contexts, profileSearchParameters_, workspaceSearchParameters_);
                }
            }
            catch (System.Runtime.InteropServices.COMException cEx)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, cEx.Message);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Workspace search limited to the given databases; a null list falls back to all databases
        /// of the session.
        /// </summary>
        public IManFolders DoSearch(IManStrings databases, IManProfileSearchParameters profileSearchParameters_,
            IManWorkspaceSearchParameters workspaceSearchParameters_)
        {
            IManFolders result = null;

            try
            {
                if (profileSearchParameters_ != null && workspaceSearchParameters_ != null)
                {
                    result = WorkspaceSearch(databases, m_contexts, profileSearchParameters_, workspaceSearchParameters_);
                }
            }
            catch (System.Runtime.InteropServices.COMException cEx)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, cEx.Message);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// A non-empty string is parsed into profile criteria and searched across all databases. An
        /// empty string returns the contents of the folder selected in the context instead.
        /// emailOnly_ comes from the keyword parser and stays false on the empty-string path.
        /// </summary>
        public IManContents DoSearch(string searchString_, out bool emailOnly_)
        {
            IManContents contents = null;
            emailOnly_ = false;

            try
            {
                IManDMS dms = null;
                try
                {
                    // If the context has no usable DMS entry, the failure is swallowed and dms
                    // stays null; the parser then receives a null DMS object.
                    dms = m_contexts["NRTDMS"] as NRTDMS as IManDMS;
                }
                catch
                {
                }

                IManProfileSearchParameters parameters = null;
                // For example, "" skips parsing and searching entirely and lists the selected
                // folder, while any other text, even blanks, goes to the parser.
                if (searchString_ != "")
                {
                    // If parsing fails, parameters is null. ProfileSearch then throws on Count,
                    // and that error is reported there.
                    parameters = ParseSearchParameters(dms, searchString_, out emailOnly_);
                    contents = ProfileSearch(null, m_contexts, parameters);
                }
                else
                {
                    try
                    {
                        // A missing or non-folder selection, or a failure reading its contents,
                        // leaves contents null with no message.
                        IManFolder folder = m_contexts["SelectedFolderObject"] as IManFolder;
                        if (folder != null)
                        {
                            contents = folder.Contents;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                // Only failures outside the nested try blocks reach this handler; ProfileSearch
                // reports its own errors.
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, ex.Message);
            }

            return contents;
        }

        /// <summary>
        /// Identical to the previous overload except that the parsed search is restricted to the
        /// given databases.
        /// </summary>
        public IManContents DoSearch(IManStrings databases, string searchString_, out bool emailOnly_)
        {
            IManContents contents = null;
            emailOnly_ = false;

            try
            {
                IManDMS dms = null;
                try
                {
                    dms = m_contexts["NRTDMS"] as NRTDMS as IManDMS;
                }
                catch
                {
                }

                IManProfileSearchParameters parameters = null;
                if (searchString_ != "")
                {
                    parameters = ParseSearchParameters(dms, searchString_, out emailOnly_);
                    contents = ProfileSearch(databases, m_contexts, parameters);
                }
                else
                {
                    try
                    {
                        IManFolder folder = m_contexts["SelectedFolderObject"] as IManFolder;
                        if (folder != null)
                        {
                            contents = folder.Contents;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, ex.Message);
            }

            return contents;
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Returns null after showing a parse-failure message if the keyword parser throws, so
        /// callers must allow for a null result.
        /// </summary>
        private IManProfileSearchParameters ParseSearchParameters(IManDMS dms, string searchString_, out bool emailOnly)
        {
            IManProfileSearchParameters result = null;
            emailOnly = false;

            try
            {
                // A new parser is created on each call, and its DMS object is set before Parse
                // runs.
                WSKeywordParser keywordParser = new WSKeywordParser();
                keywordParser.DMSObject = dms;
                result = keywordParser.Parse(searchString_, out emailOnly);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_PARAM_PARSE_FAILED,
                    ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Reads the "Versions" value under the current user's display-defaults key and returns
        /// true only when it parses as the integer 1.
        /// </summary>
        private bool AllVersions()
        {
            bool result = false;
            try
            {
                RegistryKey keyAllVersions = Registry.CurrentUser.OpenSubKey(allVersionsKey);
                if (keyAllVersions != null)
                {
                    object valueAllVersions = keyAllVersions.GetValue(allVersionsValueName);
                    if (valueAllVersions != null)
                    {
                        int i = 0;
                        // For example, a stored 1 or "1" gives true, while 0, 2 or "yes" gives
                        // false; a missing key or value also gives false.
                        if (int.TryParse(valueAllVersions.ToString(), out i))
                        {
                            result = (i == 1);
                        }
                    }
                    keyAllVersions.Close();
                }
            }
            catch (Exception ex)
            {
                // An error while opening or reading the key is shown to the user, and false is
                // returned.
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_ALLVERSIONS_KEY_FAILED, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Builds the database list, then requires the get-documents right on each listed database
        /// before it searches. It returns null on a rights failure, an empty criteria set or any
        /// exception. The contexts parameter is not read; the session comes from GetSession.
        /// </summary>
        private IManContents ProfileSearch(IManStrings databases, ContextItems contexts, IManProfileSearchParameters profileSearchParameters)
        {
            IManContents result = null;

            try
            {
                IManSession session = GetSession();
                ManStrings searchDatabases = null;
                // When no list is given, the name of each database in the session is copied into a
                // new string collection.
                if (databases == null)
                {
                    searchDatabases = new Com.Jaldenex.WorkSite.weldaVo.ManStringsClass();
                    foreach (IManDatabase dbItem in session.Databases)
                    {
                        searchDatabases.Add(dbItem.Name);
                    }
                }
                else
                {
                    searchDatabases = databases as ManStrings;
                }
                // validate role
                bool bCanSearch = true;
                // The check is all-or-nothing: with databases A, B and C where only B denies the
                // right, the loop stops at B and nothing is searched. An empty list passes the
                // check.
                foreach (string item in searchDatabases)
                {
                    imDatabaseOperation dbOp = imDatabaseOperation.imDatabaseOperationGetDocuments;
                    if (session.Databases.ItemByName(item).IsOperationAllowed(dbOp) == false)
                    {
                        bCanSearch = false;
                        break;
                    }
                }
                if (bCanSearch == true)
                {
                    int tmpMaxRows = session.MaxRowsForSearch;
                    // Searches without any criterion return null silently; field and text
                    // searches are sent to the server.
                    if (profileSearchParameters.Count == 0)
                    {
                        return result;
                    }
                    // The OCR-compare filter flag is taken from the registry on each search and
                    // set on the session before SearchDocuments runs.
                    session.SetOCRCompareFilter = HasOCRCompareFilter();
                    result = session.SearchDocuments(searchDatabases, profileSearchParameters, true);
                }
                else
                {
                    // The user sees the not-allowed message, and the caller gets null with no
                    // distinction from an empty search.
                    IndicateRoleProblem();
                    result = null;
                }
            }
            catch (System.Runtime.InteropServices.COMException cEx)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, cEx.Message);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Mirrors ProfileSearch, including the all-or-nothing rights check and the criterion
        /// requirement. It returns workspaces and does not touch the OCR filter.
        /// </summary>
        private IManFolders WorkspaceSearch(IManStrings databases, ContextItems contexts,
            IManProfileSearchParameters profileSearchParameters_, IManWorkspaceSearchParameters workspaceSearchParameters_)
        {
            IManFolders result = null;
            try
            {
                // A null session from GetSession makes the following session calls throw, and the
                // handlers below report it as a failed search.
                IManSession session = GetSession();
                ManStrings searchDatabases = null;
                if (databases == null)
                {
                    searchDatabases = new Com.Jaldenex.WorkSite.weldaVo.ManStringsClass();
                    foreach (IManDatabase dbItem in session.Databases)
                    {
                        searchDatabases.Add(dbItem.Name);
                    }
                }
                else
                {
                    searchDatabases = databases as ManStrings;
                }

                // validate role
                bool bCanSearch = true;
                foreach (string item in searchDatabases)
                {
                    imDatabaseOperation dbOp = imDatabaseOperation.imDatabaseOperationGetDocuments;
                    if (session.Databases.ItemByName(item).IsOperationAllowed(dbOp) == false)
                    {
                        bCanSearch = false;
                        break;
                    }
                }
                if (bCanSearch == true)
                {
                    int tmpMaxRows = session.MaxRowsForSearch;
                    // Only the profile criteria count is checked, so workspace criteria alone,
                    // with an empty profile set, still return null.
                    if (profileSearchParameters_.Count == 0)
                    {
                        return result;
                    }
                    // Both parameter sets are passed to the server together; the workspace
                    // parameters are not validated here beyond the caller's null check.
                    result = session.SearchWorkspaces(searchDatabases, profileSearchParameters_, workspaceSearchParameters_);
                }
                else
                {
                    IndicateRoleProblem();
                    result = null;
                }
            }
            catch (System.Runtime.InteropServices.COMException cEx)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, cEx.Message);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SEARCH_FAILED, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Shared by both search paths, so a workspace search denied by rights shows the same
        /// full-text-not-allowed message.
        /// </summary>
        private void IndicateRoleProblem()
        {
            ErrorHandling.DisplayError(IntPtr.Zero,
                LocalizableResources.IDS_FULLTEXTSEARCHNOTALLOWED);
        }

        /// <summary>
        /// Returns the session work area's checked-out list, or null after an error message.
        /// </summary>
        public IManContents GetCheckedOutDocuments()
        {
            IManContents contents = null;

            try
            {
                // When GetSession yields null, this line throws, and the handlers report it as
                // session not available.
                contents = GetSession().WorkArea.CheckedOutList;
            }
            catch (System.Runtime.InteropServices.COMException cEx)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SESSION_NOT_AVAILABLE,
                    cEx.Message);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SESSION_NOT_AVAILABLE, ex.Message);
            }

            return contents;
        }

        /// <summary>
        /// Same pattern as GetCheckedOutDocuments, but returns the work area's worklist.
        /// </summary>
        public IManContents GetWorklist()
        {
            IManContents contents = null;

            try
            {
                contents = GetSession().WorkArea.Worklist;
            }
            catch (System.Runtime.InteropServices.COMException cEx)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SESSION_NOT_AVAILABLE,
                    cEx.Message);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SESSION_NOT_AVAILABLE, ex.Message);
            }

            return contents;
        }

        /// <summary>
        /// A null folder causes an exception here, which is reported with the session-not-available
        /// message and returns null.
        /// </summary>
        public IManContents GetFolderContents(IManFolder folder)
        {
            IManContents contents = null;

            try
            {
                contents = folder.Contents;
            }
            catch (System.Runtime.InteropServices.COMException cEx)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SESSION_NOT_AVAILABLE,
                    cEx.Message);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SESSION_NOT_AVAILABLE, ex.Message);
            }

            return contents;
        }

        /// <summary>
        /// Looks for a session in three context entries, each tried only when the previous lookup
        /// throws. On success it syncs the session's all-versions flag with the registry.
        /// </summary>
        private IManSession GetSession()
        {
            IManSession session = null;

            try
            {
                // Both casts use "as", so an entry of another type gives null rather than an
                // exception and does not move on to the fallbacks.
                session = m_contexts["NRTSession"] as NRTSession as IManSession;
            }
            catch
            {
                try
                {
                    // Fallback: the first element of the selected-sessions array, cast directly,
                    // so a missing array or empty array throws into the next fallback.
                    session = (IManSession)(m_contexts["SelectedNRTSessions"] as object[])[0];
                }
                catch
                {
                    try
                    {
                        // Last fallback: the session at index 1 of the DMS session collection,
                        // taken only if the collection is non-empty; otherwise session stays null.
                        IManDMS dms = m_contexts["IManDMS"] as IManDMS;
                        if (dms.Sessions.Count > 0)
                            session = dms.Sessions.ItemByIndex(1);
                    }
                    catch (Exception ex2)
                    {
                        // When every source fails, the connection message is shown and null is
                        // returned without touching the all-versions setting.
                        ErrorHandling.DisplayError(IntPtr.Zero, LocalizableResources.IDS_SERVER_CONNECTION_NOT_AVAILABLE, ex2.Message);
                        return session;
                    }

                }
            }

            // The registry setting is applied on every GetSession call, and it is written only
            // when it differs from the session's current value.
            if (session != null)
            {
                // AllVersions returns a plain bool, so the nullable always holds a value and the
                // comparison below always runs.
                bool? bAllVersions = AllVersions();
                if (bAllVersions != null)
                {
                    if (session.AllVersions != bAllVersions)
                        session.AllVersions = bAllVersions.Value;
                }
            }

            return session;
        }

        /// <summary>
        /// Returns the flag for the session's OCR-compare filter from the current user's
        /// advanced-options key; a missing key, a missing value or any exception gives false.
        /// </summary>
        private bool HasOCRCompareFilter()
        {
            bool result = false;
            try
            {
                RegistryKey keyOCRCompareFilter = Registry.CurrentUser.OpenSubKey(OCRCompareFilterKey);
                if (keyOCRCompareFilter != null)
                {
                    object valueOCrFilter = keyOCRCompareFilter.GetValue(OCRCompareFilterValueName);
                    if (valueOCrFilter != null)
                    {
                        // The stored value is inverted. "Y" or "y" gives false, "N" gives true,
                        // and a non-string value such as a DWORD gives true, because the "as
                        // string" cast is null and does not match "Y".
                        string strTmp = (string.Compare((valueOCrFilter as string), "Y", true) == 0 ? "N" : "Y");
                        result = (strTmp == "Y" ? true : false);
                    }
                    keyOCRCompareFilter.Close();
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        #endregion
        #region Private members

        /// <summary>
        /// Context collection supplied at construction. Every session, DMS and selected-folder
        /// lookup in this class reads it.
        /// </summary>
        private ContextItems m_contexts;

        /// <summary>
        /// Subkey path under HKEY_CURRENT_USER that holds the all-versions display default.
        /// </summary>
        private string allVersionsKey = @"Software\Jaldenex\WorkSite\8.0\Common\General\Display Defaults";
        private string allVersionsValueName = "Versions";

        /// <summary>
        /// Subkey path under HKEY_CURRENT_USER that holds the OCR-compare filter option.
        /// </summary>
        private string OCRCompareFilterKey = @"Software\Jaldenex\WorkSite\8.0\Common\Advanced Options";
        private string OCRCompareFilterValueName = "Do not filter OcrCompare";
        #endregion
        #region Constructors

        /// <summary>
        /// Properties are loaded each time a helper is constructed, before the contexts are stored.
        /// </summary>
        public SDSearchHelper(ContextItems contexts_)
        {
            WSPropertyManager.LoadProperties();

            m_contexts = contexts_;
        }

        #endregion
    }
}

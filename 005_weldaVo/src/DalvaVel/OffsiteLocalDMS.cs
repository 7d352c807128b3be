using Com.Jaldenex.WorkSite.weldaVo;
using weldaVo.Worksite.Common.EmailAssist;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DalvaVel
{
	/// <summary>
	/// Summary description for OffsiteLocalDMS.
	/// </summary>
	class OffsiteLocalDMS
	{
        /// <summary>
        /// The refresh timer starts when the object is created, not at the first search.
        /// </summary>
        DateTime m_dtLastSync = DateTime.Now;
		IManDMS m_oOffSiteIManDMS = null;
		Debug m_oLog = null;
		Hashtable m_htWorkspace = null;
		bool m_bRefresh = false;
		
		public void Initialize(Debug Log)
		{
			m_oLog = Log;
			GetOffSiteDMS();
		}		

		/// <summary>
		/// Get the Mobile Mode DMS
		/// </summary>
		/// <returns></returns>
		public IManDMS GetOffSiteDMS()
        {
            try
            {
                if (m_oOffSiteIManDMS == null && RegistryHandler.IsOffSiteInstalled())
                {
                    object MobileMode = null;
                    // Passing true makes GetTypeFromProgID throw when the ProgID is not
                    // registered, so the fallback in the else branch runs only if CreateInstance
                    // returns null.
                    Type pType = Type.GetTypeFromProgID("Com.Jaldenex.MobileMode.DMS.1", true);
                    if (pType != null)
                    {
                        MobileMode = Activator.CreateInstance(pType);
                    }

                    if (MobileMode != null)
                        m_oOffSiteIManDMS = MobileMode as IManDMS;
                    else
                    {
                        MobileMode = Activator.CreateInstanceFrom(RegistryHandler.GetInstallPath() + "MobileMode.dll", "Com.Jaldenex.MobileMode.DMS");
                        System.Runtime.Remoting.ObjectHandle handle = MobileMode as System.Runtime.Remoting.ObjectHandle;
                        if (handle != null)
                            m_oOffSiteIManDMS = handle.Unwrap() as IManDMS;
                    }

                }
            }
            catch (System.Exception ex)
            {
                if (m_oLog != null)
                    m_oLog.Add(Debug.Error, "Exception - " + ex.Message, "DMS.GetOffsiteDMS");
            }

            return m_oOffSiteIManDMS;
        }
		
		/// <summary>
		/// Gets the default Mobile Mode session
		/// </summary>
		/// <returns></returns>
		public IManSession GetOffSiteSession()
        {
			IManSession m_oOffSiteSession = null;
			try
			{
                if (m_oOffSiteIManDMS != null && m_oOffSiteIManDMS.Sessions.Count > 0)
                {
                    // COM collections here are 1-based, so index 1 is the first session.
                    m_oOffSiteSession = m_oOffSiteIManDMS.Sessions.ItemByIndex(1);
                }
			}
            catch (System.Exception ex)
            {
				if (m_oLog != null )
					m_oLog.Add(Debug.Error, "Exception - " + ex.Message, "DMS.GetOffsiteDMS");
			}
			return m_oOffSiteSession;
		}

		/// <summary>
		/// Search for workspaces on Mobile Mode DMS
		/// </summary>
		/// <param name="strQuery">Query</param>
		/// <param name="bExactMatch">Exact matching</param>
		/// <returns>List of IManFolders</returns>
		public List<IManFolder> SearchWorkspacesOffSite(string strQuery, bool bExactMatch)
		{
            IManFolders oManFolders = null;
            List<IManFolder> oIManFolders = null;

			try
			{               
                if (m_oOffSiteIManDMS == null)
                    return oIManFolders;
				
				//Refresh Database every X minutes (definable)
                int nRefreshInterval = RegistryHandler.OffsiteRefreshInterval();
                TimeSpan dDiffSpan = DateTime.Now - m_dtLastSync;
                // Once more minutes than the registry interval have passed, e.g. 31 against 30,
                // the cache is dropped and the next lines search the store again.
                if (dDiffSpan.TotalMinutes > nRefreshInterval)
                {
                    if (m_htWorkspace != null)
                        m_htWorkspace.Clear();
                    m_htWorkspace = null;
                    m_dtLastSync = DateTime.Now;
                }

                // While the cache is live, strQuery is matched only against cached names and the
                // store is not queried.
                if (m_htWorkspace != null)
                {
                    oIManFolders = FindMatch(strQuery, bExactMatch);
                    return oIManFolders;
                }

				// strSearch is built but not passed to the search; each session loads all
				// workspaces with a document number above 1, and filtering happens in FindMatch.
				string strSearch = "*" + strQuery + "*";
                foreach (IManSession oSession in m_oOffSiteIManDMS.Sessions)
                {
                    IManProfileSearchParameters oProfileParams = m_oOffSiteIManDMS.CreateProfileSearchParameters();
                    oProfileParams.Add(imProfileAttributeID.imProfileAttrDocNum, ">1");

                    ManStrings oDatabases = new ManStrings();
                    IManDatabases oIManDatabases = oSession.Databases;
                    foreach (IManDatabase oIManDatabase in oIManDatabases)
                    {
                        oDatabases.Add(oIManDatabase.Name);
                    }

                    int nMaxRowsfForSearch = oSession.MaxRowsForSearch ;
                    // The row limit is raised to 1000 for this search only and restored after it,
                    // so other searches keep the session's own limit; an exception in
                    // SearchWorkspaces skips the restore.
                    oSession.MaxRowsForSearch = 1000 ;

                    oManFolders = oSession.SearchWorkspaces(oDatabases, oProfileParams, null);

                    oSession.MaxRowsForSearch = nMaxRowsfForSearch;

					if (oManFolders != null && oManFolders.Count > 0)
						AddToMap(ref oManFolders) ;
				}

				if (m_htWorkspace != null)
					oIManFolders = FindMatch(strQuery, bExactMatch);
			}
			catch(System.Exception ex)
			{
				m_oLog.Add(Debug.Trace,"ERROR: " + ex.Message + "\n\r\n\r" + ex.StackTrace,"DMS.SearchWorkspaces");
			}
				
			return oIManFolders;			
		}	

		/// <summary>
		/// Add Folder to Map
		/// </summary>
		/// <param name="oManFolders"></param>
		public void AddToMap(ref IManFolders oManFolders)
        {
            // Keys are workspace names; adding a name that is already present makes Hashtable.Add
            // throw, which ends the search in its catch block.
            if (m_htWorkspace == null || m_bRefresh)
            {
                if (m_htWorkspace != null)
                {
                    m_htWorkspace.Clear();
                    m_htWorkspace = null;
                }

                m_htWorkspace = new Hashtable();
            }

            foreach (IManFolder folder in oManFolders)
            {
                m_htWorkspace.Add(folder.Name, folder);
            }
		}

        /// <summary>
        /// Find matching map from query
        /// </summary>
        /// <param name="strQuery"></param>
        /// <param name="bExactMatch"></param>
        /// <returns></returns>
        public List<IManFolder> FindMatch(string strQuery, bool bExactMatch)
        {
            List<IManFolder> oIManFolders = new List<IManFolder>();

            // An exact match is case-sensitive; when the name is not found, the method falls
            // through to the substring match below.
            if (bExactMatch)
            {
                if (m_htWorkspace.ContainsKey(strQuery))
                {
                    IManFolder oManFolder = (IManFolder)m_htWorkspace[strQuery];
                    if (oManFolder != null)
                    {
                        oIManFolders.Add(oManFolder);
                    }

                    return oIManFolders;
                }
            }

            ICollection keyCol = m_htWorkspace.Keys;
            ICollection valCol = m_htWorkspace.Values;

            IEnumerator ieKeys = keyCol.GetEnumerator();
            // Keys and Values of one Hashtable enumerate in the same order while it is unchanged,
            // so the two enumerators stay paired.
            IEnumerator ieVals = valCol.GetEnumerator();

            while (ieKeys.MoveNext())
            {
                ieVals.MoveNext();
                string strKey = (string)ieKeys.Current;
                // The substring match ignores case, e.g. "smi" matches "Smith v Jones".
                strKey = strKey.ToLower();
                strQuery = strQuery.ToLower();

                if (strKey.Contains(strQuery))
                {
                    IManFolder oManFolder = (IManFolder)ieVals.Current;
                    oIManFolders.Add(oManFolder);
                }
            }

            return oIManFolders;
        }

        /// <summary>
        /// Gets an Offsite folder based upon an offsite moniker
        /// </summary>
        /// <param name="sFolderMoniker">offsite Moniker to try</param>
        /// <returns></returns>
        public IManFolder GetFolderBySID(string sFolderMoniker)
        {
            IManFolder oFolder = null;
            if (m_oOffSiteIManDMS != null)
            {
                try
                {
                    oFolder = (IManFolder)m_oOffSiteIManDMS.GetObjectBySID(sFolderMoniker);
                }
                catch (System.Exception ex)
                {
                    weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(weldaVo.Worksite.Common.EmailAssist.LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "OffSiteDMS.GetFolderBySID");
                }
            }
            return oFolder;
        }
    }
 }

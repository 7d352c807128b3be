using System;
using System.Collections;
using Com.Jaldenex.WorkSite;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// This class is used to manage LinkProfilers
    /// </summary>
    internal class CLocalLinkCollection
    {
        /// <summary>
        /// Links main colelction (Filename, DocumentID)
        /// </summary>        
        private Hashtable m_objLinksCollection = null;

        /// <summary>
        /// Container document of the links (current doc or new local doc)
        /// </summary>        
        private string m_strContainerDocument = null;


        public CLocalLinkCollection()
        {           
        }

        /// <summary>
        /// Structure of links
        /// </summary>
        private struct LocalLinkInCollection
        {            

            //Link filename
            public string FileName;

            //So that the link is always promted upon opening
            public bool Prompt;
            

            //Link is committed during the session, necessary to what
            //committment changes have been made (before touching 
            //LinkProfilers)
            public bool Written;


        }

        /// <summary>
        /// Initialize the link collection
        /// </summary>
        /// <param name="strContainerFile">original container or last version number container</param>
        /// <returns>if operation is succesfull</returns>

        public bool InitializeCollection(string strContainerFile, string strOriginalFile)
        {
            // As in CLinkCollection, the table is kept, so a repeated initialization adds to the
            // existing entries.
            if (m_objLinksCollection == null)
            {
                m_objLinksCollection = new Hashtable();
            }

            bool bRet = false;
            int i = 0;
            
            try
            {
                LocalLinkProfileManager objLinkManager = new LocalLinkProfileManagerClass();
                m_strContainerDocument = strContainerFile;
                string strFileToCheck;

                // Unlike CLinkCollection, both null and empty select the container as the file to
                // read.
                if (string.IsNullOrEmpty(strOriginalFile))
                {
                    strFileToCheck = strContainerFile;
                }
                else
                {
                    strFileToCheck = strOriginalFile;
                }
                int intCount;
                //Read from LinkProfiler                
                //Read committed links
                if (objLinkManager.GetLinkCount(strFileToCheck, out intCount) && intCount > 0)
                {
                    // Local link profiler indexes are also 1-based.
                    for (i = 1; i <= intCount; i++)
                    {

                        bool boolPrompt = true;
                        string strFileName = string.Empty;
                        LocalLinkInCollection objLinkStructure;
                        objLinkStructure.FileName = string.Empty;
                        objLinkStructure.Written = false;
                        // No check for an empty name here; every link read is stored, and a
                        // duplicate key makes Add throw, which is caught below and returns false.
                        objLinkManager.GetLink(i, strFileToCheck, out strFileName, out boolPrompt);
                        {
                            objLinkStructure.FileName = strFileName;
                            objLinkStructure.Prompt= boolPrompt;
                            // Links read from the profiler count as written, so WriteLink does not
                            // add them again.
                            objLinkStructure.Written = true;
                            m_objLinksCollection.Add(objLinkStructure, objLinkStructure.FileName);
                        }
                    }
                }

                bRet = true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EX_Warning, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
            return bRet;

        }

        /// <summary>
        /// Checks if the link passed is a link in the collection
        /// </summary>
        /// <param name="strLinkToFInd">Link to be checked</param>
        /// <returns>Found or not</returns>

        public bool FindLink(string strLinkToFInd)
        {
            bool bRet = false;

            // Only null means not found here, so an entry stored with an empty name still counts
            // as found.
            if (GetKeyFromValue(strLinkToFInd).FileName != null)
                bRet = true;

            return bRet;
        }

        /// <summary>
        /// Adds a link to the link collection if it is not already
        /// in the collection.
        /// </summary>
        /// <param name="strLinkToAdd">Link to be added</param>
        /// <returns>Succesfull operation</returns>

        public bool AddLink(string strLinkToAdd)
        {
            // Returns false for a path already present, unlike CLinkCollection.AddLlnk, which
            // returns true.
            bool bRet = false;
            if (!m_objLinksCollection.ContainsValue(strLinkToAdd))
            {
                LocalLinkInCollection objAddStructure;
                objAddStructure.FileName = strLinkToAdd;
                objAddStructure.Written = false;
                // New local links prompt on opening by default.
                objAddStructure.Prompt = true;
                m_objLinksCollection.Add(objAddStructure, strLinkToAdd);
                bRet = true;
            }
            return bRet;

        }

        /// <summary>
        /// Clear the container document links (not the whole collection)
        /// </summary>
        /// <returns>Success</returns>

        public bool ClearLinks()
        {

            LocalLinkProfileManager objLinkManager = new LocalLinkProfileManagerClass();
            Hashtable objNewCollection = new Hashtable();
            LocalLinkInCollection objEditStructure;

            // Every entry is copied with Written cleared, because the flag is part of the struct
            // key and cannot be changed in place.
            foreach (Object objLink in m_objLinksCollection.Keys)
            {
                objEditStructure = (LocalLinkInCollection)objLink;
                objEditStructure.Written = false;
                objNewCollection.Add(objEditStructure, objEditStructure.FileName);
            }
            m_objLinksCollection = objNewCollection;
            //must be called, although we cleared the collection. Filters applied
            //to the reference files must be cleared.
            return objLinkManager.DeleteAllLinks(m_strContainerDocument);
        }

        /// <summary>
        /// Internal search of a secondary value in Hashtable
        /// </summary>
        /// <param name="strValue">Filename to be checked</param>
        /// <returns>Key if found otherwise empty</returns>
        private LocalLinkInCollection GetKeyFromValue(string strValue)
        {
            LocalLinkInCollection objEmptyKey = new LocalLinkInCollection();
            string strElementInCollection = string.Empty;
            // The case-sensitive ContainsValue check runs first, so a path that differs only in
            // case is not found, even though the loop compares ignoring case.
            if (m_objLinksCollection.ContainsValue(strValue))
            {
                foreach (Object objEntry in m_objLinksCollection.Keys)
                {
                    if (((string)m_objLinksCollection[objEntry]).Equals(strValue, StringComparison.OrdinalIgnoreCase))
                    {
                        objEmptyKey = (LocalLinkInCollection)objEntry;
                        break;
                    }
                }
            }
            return objEmptyKey;
            
        }

        /// <summary>
        /// Adds the file to the linkprofiler with a MRU stamp (without history)
        /// </summary>
        /// <param name="strLinkToWrite">FileToBeLoaded</param>
        /// <returns>Link uploaded proerly to link profiler</returns>
        public bool WriteLink(string strLinkToWrite)
        {
            bool bRet = false;

            try
            {
                LocalLinkProfileManager objLinkManager = new LocalLinkProfileManagerClass();

                LocalLinkInCollection objLinkStructure = GetKeyFromValue(strLinkToWrite);
                if (!string.IsNullOrEmpty(objLinkStructure.FileName))
                {
                    // Links already written are not added to the link profiler again.
                    if (!objLinkStructure.Written)
                        objLinkManager.AddLink(m_strContainerDocument, strLinkToWrite, objLinkStructure.Prompt);                        
                    // Remove and re-add, since the Written flag is part of the key's identity.
                    m_objLinksCollection.Remove(objLinkStructure);
                    objLinkStructure.Written = true;
                    m_objLinksCollection.Add(objLinkStructure, objLinkStructure.FileName);
                }
                else
                {
                    // Paths not in the collection are written with prompting on.
                    objLinkManager.AddLink(m_strContainerDocument, strLinkToWrite, true); 
                    LocalLinkInCollection objAddStructure;                    
                    objAddStructure.Written = true;
                    objAddStructure.FileName = strLinkToWrite;
                    objAddStructure.Prompt = true;
                    // Reached when GetKeyFromValue found nothing; the case-sensitive ContainsValue
                    // then fails as well, so this normally takes the plain Add.
                    if (m_objLinksCollection.ContainsValue(objAddStructure.FileName))
                    {
                        LocalLinkInCollection objDelStructure = GetKeyFromValue(objAddStructure.FileName);
                        m_objLinksCollection.Remove(objDelStructure);
                        m_objLinksCollection.Add(objAddStructure, objAddStructure.FileName);
                    }
                    else
                        m_objLinksCollection.Add(objAddStructure, objAddStructure.FileName);
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EX_Warning, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
            return bRet;

        }     
    }
}

using System;
using System.Collections;
using Com.Jaldenex.WorkSite;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Jaldenex.Worksite.Common;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// This class is used to manage LinkProfilers
    /// </summary>
    internal class CLinkCollection
    {
        /// <summary>
        /// Links main colelction (Filename, DocumentID)
        /// </summary>        
        private Hashtable m_objLinksCollection = null;

        /// <summary>
        /// Container document of the links (current doc or new local doc)
        /// </summary>        
        private string m_strContainerDocument = null;

        /// <summary>
        /// Helper for read-only and in-use checks on the downloaded copies removed by
        /// DeleteUnwrittenLinkFiles.
        /// </summary>
        private FileUtil _fileUtil;
        public CLinkCollection()
        {
            _fileUtil = new FileUtil();
        }

        /// <summary>
        /// Structure of links
        /// </summary>
        private struct LinkInCollection
        {
            //Document number
            public string DocumentID;

            //Link filename
            public string FileName;

            //Link is to always get latest
            public bool Latest;

            //Link is committed during the session, necessary to what
            //committment changes have been made (before touching 
            //LinkProfilers)
            public bool Written;

            //Link has been committed by the user
            public bool Commited;
        }

        /// <summary>
        /// Initialize the link collection
        /// </summary>
        /// <param name="strContainerFile">original container or last version number container</param>
        /// <returns>if operation is succesfull</returns>

        public bool InitializeCollection(string strContainerFile, string strOriginalFile)
        {
            // The Hashtable is kept across calls, so a second initialization adds to the links
            // already held rather than replacing them.
            if (m_objLinksCollection == null)
            {
                m_objLinksCollection = new Hashtable();
            }

            bool bRet = false;
            int i = 0;
            
            try
            {
                // A fresh profile manager is created per call; nothing from the link profiler is
                // cached between calls except the Hashtable.
                LinkProfileManager objLinkManager = new LinkProfileManagerClass();
                string strFileToCheck = string.Empty;
                int intCount = 0;
                // The container is always the file links are written to later, even when links are
                // read from the original file below.
                m_strContainerDocument = strContainerFile;

                // An empty original means the container is also the source of the existing links;
                // a null original takes the else branch and is used as the file to read.
                if (strOriginalFile == string.Empty)
                {
                    strFileToCheck = strContainerFile;
                }
                else
                {
                    strFileToCheck = strOriginalFile;
                }
                //Read from LinkProfiler                
                //Read committed links
                if (objLinkManager.GetLinkCount(strFileToCheck, out intCount) && intCount > 0)
                {
                    // Link profiler indexes are 1-based, so a count of 3 reads items 1, 2 and 3.
                    for (i = 1; i <= intCount; i++)
                    {

                        string strDocNumber, strFileName;
                        bool boolLatest = true;
                        LinkInCollection objLinkStructure;
                        objLinkStructure.DocumentID = string.Empty;
                        objLinkStructure.FileName = string.Empty;
                        objLinkStructure.Latest = true;
                        // Links read from the committed list are marked committed; the uncommitted
                        // pass below marks them false.
                        objLinkStructure.Commited = true;
                        objLinkManager.GetLink(i, strFileToCheck, out strDocNumber, out strFileName, out boolLatest);
                        // Entries with no file name are skipped, so every key in the collection
                        // has a non-empty FileName, which FindLink relies on.
                        if (!string.IsNullOrEmpty(strFileName))
                        {
                            objLinkStructure.FileName = strFileName;
                            objLinkStructure.DocumentID = strDocNumber;
                            objLinkStructure.Latest = boolLatest;
                            // Anything already in the link profiler counts as written, so
                            // WriteLink will not add it a second time.
                            objLinkStructure.Written = true;
                            //by default all files have been written
                            if (!m_objLinksCollection.ContainsKey(objLinkStructure))
                                m_objLinksCollection.Add(objLinkStructure, objLinkStructure.FileName);
                        }
                    }
                }
                //Read uncommited links
                if (objLinkManager.GetUncommittedLinkCount(strFileToCheck, out intCount) && intCount > 0)
                {
                    // Same 1-based reading as the committed pass, for the uncommitted list.
                    for (i = 1; i <= intCount; i++)
                    {

                        string strDocNumber, strFileName;
                        bool boolLatest = true;
                        LinkInCollection objLinkStructure;
                        objLinkStructure.DocumentID = string.Empty;
                        objLinkStructure.FileName = string.Empty;
                        objLinkStructure.Latest = true;
                        objLinkStructure.Commited = false;
                        objLinkManager.GetUncommittedLink(i, strFileToCheck, out strDocNumber, out strFileName, out boolLatest);
                        if (!string.IsNullOrEmpty(strFileName))
                        {
                            objLinkStructure.FileName = strFileName;
                            objLinkStructure.DocumentID = strDocNumber;
                            objLinkStructure.Latest = boolLatest;
                            objLinkStructure.Written = true;
                            //by default all files have been written
                            if (!m_objLinksCollection.ContainsKey(objLinkStructure))
                                m_objLinksCollection.Add(objLinkStructure, objLinkStructure.FileName);
                        }
                    }
                }

                // Reached only if both passes finish; any exception leaves the links read so far
                // in the collection and returns false.
                bRet = true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EX_Warning, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_INITLINKCOLLECTION + Environment.NewLine, 
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, 
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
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

            // GetKeyFromValue returns a default struct with a null FileName when nothing matches,
            // so an empty or null name means not found.
            if (!string.IsNullOrEmpty(GetKeyFromValue(strLinkToFInd).FileName))
                bRet = true;

            return bRet;
        }

        /// <summary>
        /// Internal search of a secondary value in Hashtable
        /// </summary>
        /// <param name="strValue">Filename to be checked</param>
        /// <returns>Key if found otherwise empty</returns>
        private LinkInCollection GetKeyFromValue(string strValue)
        {
            // Default struct returned when no value matches: all strings null and all flags false.
            LinkInCollection objEmptyKey = new LinkInCollection();
            string strElementInCollection = string.Empty;
            // Linear scan with a case-insensitive path comparison, unlike Hashtable.ContainsValue,
            // which compares case-sensitively.
            foreach (Object objEntry in m_objLinksCollection.Keys)
            {
                if (((string)m_objLinksCollection[objEntry]).Equals(strValue, StringComparison.OrdinalIgnoreCase))
                {
                    objEmptyKey = (LinkInCollection)objEntry;
                    break;
                }
            }
            return objEmptyKey;
            
        }

        /// <summary>
        /// Adds a link to the link collection if it is not already
        /// in the collection.
        /// </summary>
        /// <param name="strLinkToAdd">Link to be added</param>
        /// <returns>Succesfull operation</returns>

        public bool AddLlnk(string strLinkToAdd, bool boolAlwaysLatest)
        {
            bool bRet = false;
            // ContainsValue is case-sensitive, so the same path in different case is added as a
            // second entry.
            if (!m_objLinksCollection.ContainsValue(strLinkToAdd))
            {
                bool bIsRenogine = false;
                INRTDocument objDoc = null;
                LinkInCollection objAddStructure = new LinkInCollection();
                // The document is first resolved as a printing document, then by plain file name;
                // if both fail, DocumentID stays null and the link is later written as a
                // non-weldaVo link.
                objDoc = MiscUtil.GetPrintingDocumentFromFilename(strLinkToAdd, ref bIsRenogine, false);
                if (objDoc == null)
                    objDoc = MiscUtil.GetDocumentFromFilename(strLinkToAdd);

                if (objDoc != null)
                {
                    objAddStructure.DocumentID = objDoc.ID;
                }
                objAddStructure.FileName = strLinkToAdd;
                objAddStructure.Latest = boolAlwaysLatest;
                // New links start unwritten and uncommitted; DeleteUnwrittenLinkFiles removes
                // their files if they are never written.
                objAddStructure.Written = false;
                objAddStructure.Commited = false;
                // Keys are structs compared by all field values, so two entries with the same path
                // but different flags are separate keys.
                m_objLinksCollection.Add(objAddStructure, strLinkToAdd);
                bRet = true;
            }
            else
            {
                // A link already present counts as success without changing its flags.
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

            LinkProfileManager objLinkManager = new LinkProfileManagerClass();
            Hashtable objNewCollection = new Hashtable();
            LinkInCollection objEditStructure;

            // The flags are part of the key, so a changed struct cannot be updated in place; every
            // entry is copied with Written cleared into a new table.
            foreach (Object objLink in m_objLinksCollection.Keys)
            {
                objEditStructure = (LinkInCollection)objLink;
                objEditStructure.Written = false;
                objNewCollection.Add(objEditStructure, objEditStructure.FileName);
            }
            // After this, every link is unwritten, so the next WriteLink calls re-add them to the
            // link profiler that DeleteAllLinks empties below.
            m_objLinksCollection = objNewCollection;
            //must be called, although we cleared the collection. Filters applied
            //to the reference files must be cleared.
            return objLinkManager.DeleteAllLinks(m_strContainerDocument);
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
                LinkProfileManager objLinkManager = new LinkProfileManagerClass();

                // An empty FileName here means the path is not in the collection, which sends it
                // to the non-weldaVo branch.
                LinkInCollection objLinkStructure = GetKeyFromValue(strLinkToWrite);
                if (!string.IsNullOrEmpty(objLinkStructure.FileName))
                {
                    // Links already written are not added again, which keeps the link profiler
                    // free of duplicates within a session.
                    if (!objLinkStructure.Written)
                    {
                        // A known document number makes an weldaVo link carrying the
                        // latest-version flag; without one only the path is recorded.
                        if (!string.IsNullOrEmpty(objLinkStructure.DocumentID))
                            objLinkManager.AddLink(m_strContainerDocument, strLinkToWrite, objLinkStructure.DocumentID, objLinkStructure.Latest);
                        else
                            objLinkManager.AddNonweldaVoLink(m_strContainerDocument, strLinkToWrite);
                    }
                    // The struct is the key and its hash covers the flags, so the old key has to
                    // be removed before the changed copy is added back; otherwise both copies
                    // would stay in the table.
                    m_objLinksCollection.Remove(objLinkStructure);
                    objLinkStructure.Written = true;
                    // Writing through this method always commits the link, whatever its earlier
                    // state.
                    objLinkStructure.Commited = true;
                    m_objLinksCollection.Add(objLinkStructure, objLinkStructure.FileName);
                }
                else
                {
                    // An unknown path is recorded as a non-weldaVo link and kept as written and
                    // committed, with no document number.
                    objLinkManager.AddNonweldaVoLink(m_strContainerDocument, strLinkToWrite);
                    LinkInCollection objAddStructure;
                    objAddStructure.DocumentID = string.Empty;
                    objAddStructure.Written = true;
                    objAddStructure.Commited = true;
                    objAddStructure.FileName = strLinkToWrite;
                    objAddStructure.Latest = false;
                    // Add throws if an identical key is already present; the exception is caught
                    // below and reported as a write failure.
                    m_objLinksCollection.Add(objAddStructure, objAddStructure.FileName);
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EX_Warning, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_WRITELINK.Replace("%1", strLinkToWrite) + Environment.NewLine, 
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, 
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return bRet;
        }

        /// <summary>
        /// Writes a link to the link profiler while keeping its committed or uncommitted state,
        /// unlike WriteLink, which always commits.
        /// </summary>
        public bool WriteLinkPreserveCommittment(string strLinkToWrite)
        {
            bool bRet = false;
            
            try
            {
                LinkProfileManager objLinkManager = new LinkProfileManagerClass();
                // This check is case-sensitive, while GetKeyFromValue compares ignoring case.
                if (m_objLinksCollection.ContainsValue(strLinkToWrite))
                {
                    LinkInCollection objLinkStructure = GetKeyFromValue(strLinkToWrite);
                    if (!objLinkStructure.Written)
                    {
                        if (!string.IsNullOrEmpty(objLinkStructure.DocumentID))
                        {
                            // Committed links go to the committed list and the rest to the
                            // uncommitted list, so the state read at initialization comes back the
                            // same.
                            if (objLinkStructure.Commited)
                                objLinkManager.AddLink(m_strContainerDocument, strLinkToWrite, objLinkStructure.DocumentID, objLinkStructure.Latest);
                            else
                                objLinkManager.AddUncommittedLink(m_strContainerDocument, strLinkToWrite, objLinkStructure.DocumentID, objLinkStructure.Latest);
                        }
                        else
                            objLinkManager.AddNonweldaVoLink(m_strContainerDocument, strLinkToWrite);
                    }
                    // Remove and re-add, since the Written flag is part of the key's identity.
                    m_objLinksCollection.Remove(objLinkStructure);
                    objLinkStructure.Written = true;
                    m_objLinksCollection.Add(objLinkStructure, objLinkStructure.FileName);
                }
                else //not managed
                {
                    // Paths not in the collection are recorded as non-weldaVo links and kept
                    // uncommitted.
                    objLinkManager.AddNonweldaVoLink(m_strContainerDocument, strLinkToWrite);
                    LinkInCollection objAddStructure;
                    objAddStructure.DocumentID = string.Empty;
                    objAddStructure.Written = true;
                    objAddStructure.FileName = strLinkToWrite;
                    objAddStructure.Latest = false;
                    objAddStructure.Commited = false;
                    m_objLinksCollection.Add(objAddStructure, objAddStructure.FileName);
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EX_Warning, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_WRITELINK.Replace("%1", strLinkToWrite) + Environment.NewLine, 
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, 
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return bRet;

        }

        /// <summary>
        /// Checks if the file is the latest version of the document in weldaVo.
        /// </summary>
        /// <param name="strDocumentToCheck">File to check</param>
        public bool DocumentIsLatest(string strDocumentToCheck)
        {
            // The default is true, so any document that cannot be resolved counts as latest and
            // causes no version prompt.
            bool bRet = true;
            bool bIsRenogiated = false;
            INRTDocument objRetrievedDoc = null;
            INRTDocument objTheLatest = null;
            objRetrievedDoc = MiscUtil.GetPrintingDocumentFromFilename(strDocumentToCheck, ref bIsRenogiated, false);
            if (objRetrievedDoc != null)
            {
                objTheLatest = objRetrievedDoc.LatestVersion;
                if (objTheLatest != null)
                {

                    // Only a strictly lower version number than the latest counts as out of date;
                    // version 2 against latest 3 gives false, and 3 against 3 gives true.
                    if (objRetrievedDoc.Version < objTheLatest.Version)
                    {
                        bRet = false;
                    }
                    else
                    {
                        bRet = true;
                    }
                }
                else
                {
                    //getting the right interface fails!
                    bRet = true;
                }
            }
            else
            {
                bRet = true;
            }
            return bRet;

        }

        /// <summary>
        /// Gets the predicted link if the document is latest version of the one in weldaVo
        /// </summary>
        /// <param name="iManDoc">weldaVo document</param>
        /// <returns>FilePath in local PC</returns>

        public string PredictLink(IManDocument iManDoc)
        {
            string retVal = string.Empty;
            try
            {
                ContextItemsClass objContextItems = new ContextItemsClass();
                // The export command is run only to predict a path: link prediction is switched on
                // and version prompts off, so it computes where the document would be saved.
                ExportCmdClass cmd = new ExportCmdClass();
                // The cast assumes the weldaVo document object also implements INRTDocument;
                // otherwise the exception is reported below and an empty string is returned.
                INRTDocument objDoc = (INRTDocument)iManDoc;
                INRTDocument[] docs = new INRTDocument[1];
                docs[0] = objDoc;
                objContextItems.Add("SelectedNRTDocuments", docs);
                objContextItems.Add(WSContextItems.g_bstrExportCmdNoVersionPrompts, true);
                objContextItems.Add(WSContextItems.g_bstrExportCmdLinkPrediction, true);
                cmd.Initialize(objContextItems);
                cmd.Execute();
                // The predicted path is read back from the same context items the command was
                // given; if nothing is set, the result stays empty.
                if (objContextItems.Item(WSContextItems.g_bstrExportCmdPredictedLink) != null)
                    retVal = objContextItems.Item(WSContextItems.g_bstrExportCmdPredictedLink) as string;
                // The command's entries are removed from the context items after use.
                objContextItems.Remove("SelectedNRTDocuments");
                objContextItems.Remove(WSContextItems.g_bstrExportCmdNoUI);
                objContextItems.Remove(WSContextItems.g_bstrExportCmdNoVersionPrompts);
                objContextItems.Remove(WSContextItems.g_bstrExportCmdExportAsLink);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EX_Warning, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    // The error text names the document as number_version, for example 1234_2.
                    WSMessageBox.Show(LocalizableResources.ERROR_PREDICTLINK.Replace("%1", iManDoc.Number + "_" + iManDoc.Version) + Environment.NewLine, 
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, 
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            
            return retVal;
        }

        /// <summary>
        /// Fills the outputs from the collection; an unknown file gives a null document number and
        /// false. The return value is always false.
        /// </summary>
        public bool GetLinkInfo(string strFileName, out string strDocumentID, out bool boolAlwaysLatestVersion)
        {
            LinkInCollection linkStructure = GetKeyFromValue(strFileName);
            strDocumentID = linkStructure.DocumentID;
            boolAlwaysLatestVersion = linkStructure.Latest;
            return false;
        }

        /// <summary>
        /// Changes the always-latest flag of a link in the link profiler and in the collection,
        /// looking in the committed list first and then the uncommitted list. Returns whether the
        /// link was found.
        /// </summary>
        public bool ChangeLatestVersionAlways( string strLinkFilename, bool boolLatestVersionAlways)
        {
            bool bIsInLinkProfiler = false;
            bool bLatestVersionAlways = false;
            int intCount;
            //checks if the link is already in a link profiler
            LinkProfileManager objLinkManager = new LinkProfileManagerClass();
            string strDocID = string.Empty;
            // The link is matched in the container's committed links by exact, case-sensitive path
            // comparison.
            objLinkManager.GetLinkCount(m_strContainerDocument, out intCount);
            string strFileName;
            int i = 1;

            // On a match, i keeps the 1-based index of that link for ReplaceLink; after a full
            // scan with no match it is one past the count.
            for (; i <= intCount; i++)
            {
                objLinkManager.GetLink(i, m_strContainerDocument, out strDocID, out strFileName , out bLatestVersionAlways); 
                if (strLinkFilename == strFileName)
                {
                    bIsInLinkProfiler = true;
                    break;
                }
            }

            // The committed link is replaced only when it was found and the flag actually changes.
            if (boolLatestVersionAlways != bLatestVersionAlways && bIsInLinkProfiler != false )
            {
                // The link is replaced in place at the same index, so its position in the link
                // profiler stays the same.
                objLinkManager.ReplaceLink(m_strContainerDocument, i, strLinkFilename,
                strDocID, boolLatestVersionAlways);
                LinkInCollection objEditStructure = GetKeyFromValue (strLinkFilename);
                // The collection copy is updated by remove and re-add, because the flags are part
                // of the Hashtable key.
                m_objLinksCollection.Remove(objEditStructure);
                objEditStructure.Latest = boolLatestVersionAlways;
                objEditStructure.Written = true;
                m_objLinksCollection.Add(objEditStructure, objEditStructure.FileName);
            }
            else
            {
                // This branch also runs when the committed link was found but the flag already
                // matched.
                objLinkManager.GetUncommittedLinkCount(m_strContainerDocument, out intCount);
                // Only a link found among the uncommitted ones is replaced there; a committed link
                // whose flag already matched is left alone.
                bool bIsUncommittedLink = false;
                for (i = 1; i <= intCount; i++)
                {

                    objLinkManager.GetUncommittedLink(i, m_strContainerDocument, out strDocID, out strFileName ,out bLatestVersionAlways);
                    if (strLinkFilename == strFileName)
                    {
                        bIsInLinkProfiler = true;
                        bIsUncommittedLink = true;
                        break;
                    }
                }
                if (boolLatestVersionAlways != bLatestVersionAlways)
                {
                    if (bIsUncommittedLink)
                    {
                        // After the loop, i holds the index of the matching link, and that value
                        // is the index passed to ReplaceUncommittedLink.
                        objLinkManager.ReplaceUncommittedLink(m_strContainerDocument, i, strLinkFilename,
                            strDocID, boolLatestVersionAlways);
                        LinkInCollection objEditStructure = GetKeyFromValue(strLinkFilename);
                        m_objLinksCollection.Remove(objEditStructure);
                        objEditStructure.Latest = boolLatestVersionAlways;
                        objEditStructure.Written = true;
                        m_objLinksCollection.Add(objEditStructure, objEditStructure.FileName);
                    }
                }
            }
            return bIsInLinkProfiler;
        }

        /// <summary>
        /// Deletes the files that weren't written at all.
        /// </summary>
        public void DeleteUnwrittenLinkFiles()
        {
            // Removes the local copies of links added this session that were never written to the
            // link profiler.
            LinkProfileManager objLinkManager = new LinkProfileManagerClass();
            // The collection is only read during this loop, so the foreach enumerator stays valid.
            foreach (LinkInCollection linkStructure in m_objLinksCollection.Keys)
            {
                if (System.IO.File.Exists(linkStructure.FileName))
                {
                    if (!linkStructure.Written)
                    {
                        // Only read-only files are deleted here; their attribute is cleared first,
                        // because File.Delete throws on read-only files.
                        if (_fileUtil.IsReadOnly(linkStructure.FileName))
                        {
                            System.IO.File.SetAttributes(linkStructure.FileName, System.IO.FileAttributes.Normal);
                            // A file still open elsewhere is left in place; deleting it would
                            // throw.
                            if (!_fileUtil.IsFileInUse(linkStructure.FileName))
                            {
                                System.IO.File.Delete(linkStructure.FileName);
                            }

                            //try again to delete second level profile information
                            if (!System.IO.File.Exists(linkStructure.FileName))
                                System.IO.File.Delete(objLinkManager.GetProfileFileName(linkStructure.FileName));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Special function just to check the file name (it's used after an exception reporting a problem
        /// of that type)
        /// </summary>
        /// <param name="strLinkToFind"></param>
        /// <returns>Found by the file name only</returns>
        public bool FindLinkByFileNameOnly(string strLinkToFind)
        {
            bool bRet = false;
            string strFileNameToFind = System.IO.Path.GetFileName(strLinkToFind);
            string strElementInCollection = string.Empty;
            foreach (Object objEntry in m_objLinksCollection.Keys)
            {
                // GetFileName of C:\a\Doc.docx and D:\b\doc.DOCX both give names that match here.
                if (System.IO.Path.GetFileName((string)m_objLinksCollection[objEntry]).Equals(strFileNameToFind, StringComparison.OrdinalIgnoreCase))
                {
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Replaces the link matching the file name without taking into account the path, due to the weldaVo
        /// bug with remote linking
        /// </summary>
        /// <param name="strLinkToReplace">File to replace</param>
        public bool ReplaceLink(string strLinkToReplace)
        {
            bool bRet = false;
            string strFileNameToFind = System.IO.Path.GetFileName(strLinkToReplace);
            string strElementInCollection = string.Empty;
            foreach (Object objEntry in m_objLinksCollection.Keys)
            {
                if (System.IO.Path.GetFileName((string)m_objLinksCollection[objEntry]).Equals(strFileNameToFind, StringComparison.OrdinalIgnoreCase))
                {
                    // Setting the value of an existing key does not change the key, so the foreach
                    // goes on safely only because it breaks right after.
                    m_objLinksCollection[objEntry] = strLinkToReplace;
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Gets a filename from a hashtable trying to match the filename (not the whole
        /// path). Done to workaround the weldaVo bug with remote paths when location has been
        /// changed between uploading and downloading of a link.
        /// </summary>
        /// <param name="strValue">Value to be found</param>
        /// <returns></returns>
        private LinkInCollection GetKeyFromFileName( string strValue)
        {
            string strFileNameToFind = System.IO.Path.GetFileName(strValue);
            LinkInCollection objEmptyKey = new LinkInCollection();
            string strElementInCollection = string.Empty;
            foreach (Object objEntry in m_objLinksCollection.Keys)
            {
                if (System.IO.Path.GetFileName((string)m_objLinksCollection[objEntry]).Equals(strFileNameToFind, StringComparison.OrdinalIgnoreCase))
                {
                    objEmptyKey = (LinkInCollection)objEntry;
                    break;
                }
            }
            return objEmptyKey;
        }

        /// <summary>
        /// Writes just the filename with overriden previous link profiler info for that
        /// link.
        /// </summary>
        /// <param name="strLinkToWrite"></param>
        /// <returns></returns>
        public bool WriteLinkByFileName(string strLinkToWrite)
        {
            bool bRet = false;

            try
            {
                LinkProfileManager objLinkManager = new LinkProfileManagerClass();

                // The entry is found by file name alone, so a path in a different folder still
                // finds the stored link.
                LinkInCollection objLinkStructure = GetKeyFromFileName(strLinkToWrite);
                if (!string.IsNullOrEmpty(objLinkStructure.FileName))
                {
                    if (!objLinkStructure.Written)
                    {
                        if (!string.IsNullOrEmpty(objLinkStructure.DocumentID))
                            objLinkManager.AddLink(m_strContainerDocument, objLinkStructure.FileName, objLinkStructure.DocumentID, objLinkStructure.Latest);
                        else
                            objLinkManager.AddNonweldaVoLink(m_strContainerDocument, objLinkStructure.FileName); 
                    }
                    // Remove and re-add are needed, because the flag changes alter the key's
                    // identity.
                    m_objLinksCollection.Remove(objLinkStructure);
                    objLinkStructure.Written = true;
                    objLinkStructure.Commited = true;
                    m_objLinksCollection.Add(objLinkStructure, objLinkStructure.FileName);
                }
                else
                {
                    // No entry with that file name: recorded as a non-weldaVo, committed link
                    // under the path given.
                    objLinkManager.AddNonweldaVoLink(m_strContainerDocument, strLinkToWrite);
                    LinkInCollection objAddStructure;
                    objAddStructure.DocumentID = string.Empty;
                    objAddStructure.Written = true;
                    objAddStructure.Commited = true;
                    objAddStructure.FileName = strLinkToWrite;
                    objAddStructure.Latest = false;
                    m_objLinksCollection.Add(objAddStructure, objAddStructure.FileName);
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EX_Warning, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_WRITELINK.Replace("%1", strLinkToWrite) + Environment.NewLine, 
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, 
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return bRet;
        }     
    }
}

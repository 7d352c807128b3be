/*
 * Builds and edits in-memory document and folder lists from a local database by reading and
 * writing rows through ImanDbUtils. Folder contents come either from a saved search or from the
 * folder's own document list; both paths pair each document row with its checkout row. Subfolders,
 * document versions and the per-user worklist each get their own refresh. The worklist add path
 * can refresh an entry's time, or drop the oldest entry for that database before inserting. Each
 * Refresh clears its collection first and rebuilds it, so callers always see a full reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using log4net;

using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.OffSite;

namespace Com.Jaldenex.MobileMode.Ops
{
    /// <summary>
    /// Keeps a folder's contents in step with the local project tables. The constructor reads the
    /// "Email Types" registry value once, and every later Refresh passes it to the database
    /// queries.
    /// </summary>
    public class SIDedContentsOps : ContentsCollectionOpsBase
    {
#region Members

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(SIDedContentsOps));
        /// <summary>
        /// Read once when the type is initialised, so a later change to the logger level does not
        /// turn debug output on or off here.
        /// </summary>
        private static readonly bool ms_bIsDebugEnabled = log.IsDebugEnabled;

        private string s_EmailTypesString;

        public SIDedContentsOps(ContentsBase contents)
            : base(contents) {
            s_EmailTypesString = "";
            // This must run in the constructor because Refresh passes s_EmailTypesString to the
            // folder and saved-search queries; construction fails if the settings cannot be
            // loaded.
            PopulateEmailTypes();
        }
        void PopulateEmailTypes()
        {
            // The registry settings are looked up through the session's DMS object, and the lookup
            // itself takes the same session as its argument.
            SessionSettings sessionSettings = InternalContents.InternalSession.InternalDMS.GetRegistrySettings(InternalContents.InternalSession);
            if (null == sessionSettings) 
            {
                if (SIDedContentsOps.ms_bIsDebugEnabled)
                {
                    log.Debug("sessionSettings is null, cannot populate s_EmailTypesString");
                }
                // Throwing here makes construction of the ops object fail, so there is never an
                // instance with an unset email-types value coming from a missing settings object.
                throw new Com.Jaldenex.Exceptions.ApplicationStateException(Com.Jaldenex.Exceptions.ApplicationStateException.AppStates.SessionSettingsError1);
            }
            // Only the value of the "Email Types" additional property is kept; it is later handed
            // as a raw string to the database queries.
            s_EmailTypesString = sessionSettings.AdditionalProperties.ItemByName("Email Types").Value;
        }
         

#endregion  Members

        /// <summary>
        /// Rebuilds the contents from scratch: it clears the collection, fetches document rows
        /// either for a saved search or for the plain folder, matches each row to its checkout
        /// record, and stops adding once a row limit is reached.
        /// </summary>
        public override void Refresh()
        {
            int iFolderId = this.InternalContents.InternalFolder.FolderID;
            if (SIDedContentsOps.ms_bIsDebugEnabled)
            {
                log.DebugFormat("SIDedContentsOps.Refresh() begin: folder id {0} database '{1}'", iFolderId, this.InternalContents.Databased.Database.Name);
            }

            // We need the exact type of folder - SIDed or single node to know if we should respect the versions control options - so save the search state before clearing
            bool isSearch = this.InternalContents.InternalFolder.IsContentSearch;
            // The clear happens after IsContentSearch is read and before any row is added, so
            // stale entries never mix with the new result.
            InternalContents.InternalClear();
            int? savedSearchId = null;
            if (isSearch == true)
            {
                // We only get saved search id if the folder type is search
                savedSearchId = ImanDbUtils.isSavedSearch(this.InternalContents.Databased.Database.Name, iFolderId);
            }
            // We need to treat the case of a saved searches
            if (savedSearchId != null)
            {
                // Rows come back grouped by database name, so one saved search can return
                // documents from several databases in the session.
                IDictionary<string, IList<DORVIZO_DOCMASTER>> docsToPresent = null;
                docsToPresent = ImanDbUtils.getDocumentsInSavedSearch(this.InternalContents.Databased.Database.Name, savedSearchId.Value, !this.InternalContents.Databased.Session.AllVersions, this.InternalContents.Databased.Session.MaxRowsForSearch, this.InternalContents.Databased.Session.MaxRowsNonSearch, InternalContents.InternalSession.UserID, s_EmailTypesString);
                // Checkouts are nested as database name, then document number, then version; a
                // document with no matching entry at any of the three levels gets a null checkout.
                IDictionary<string, IDictionary<double, IDictionary<int, DORVIZO_CHECKOUT>>> checkedouts = ImanDbUtils.getCheckoutsForDocuments(docsToPresent);
                foreach (string dbKey in docsToPresent.Keys)
                {
                    Database db = InternalContents.InternalSession.InternalDatabases.InternalItemByName(dbKey);
                    foreach (DORVIZO_DOCMASTER docmaster in docsToPresent[dbKey])
                    {
                        DORVIZO_CHECKOUT checkedout = null;
                        if(checkedouts.ContainsKey(dbKey) && checkedouts[dbKey].ContainsKey(docmaster.DOCNUM) &&
                            checkedouts[dbKey][docmaster.DOCNUM].ContainsKey(docmaster.VERSION))
                        {
                            checkedout = checkedouts[dbKey][docmaster.DOCNUM][docmaster.VERSION];
                        }
                        // Documents are built from the fetched row without a second database read,
                        // which keeps a large result list cheap to load.
                        Document newDoc = Document.GetForWithoutRefresh(db, docmaster, checkedout, null);
                        InternalContents.InternalAdd(newDoc);
                        // The inner break stops the current database's rows and the outer check
                        // stops the remaining databases, so the limit is applied to the total
                        // across all databases. For example, with a limit of 100 and 80 rows from
                        // the first database, at most 20 come from the second.
                        if (InternalContents.Count >= InternalContents.Databased.Session.MaxRowsForSearch) break;
                    }
                    if (InternalContents.Count >= InternalContents.Databased.Session.MaxRowsForSearch) break;

                }
                // Overflow marks the list as cut short, so the UI can tell the user that more
                // documents exist than are shown.
                InternalContents.Overflow = (InternalContents.Count >= InternalContents.Databased.Session.MaxRows);

            }
            else
            {
                
                IDictionary<string, IList<DORVIZO_DOCMASTER>> docsToPresent = null;
                docsToPresent = ImanDbUtils.getDocumentsInFolder(this.InternalContents.Databased.Database.Name, iFolderId, !this.InternalContents.Databased.Session.AllVersions, this.InternalContents.Databased.Session.MaxRowsForSearch, this.InternalContents.Databased.Session.MaxRowsNonSearch, InternalContents.InternalSession.UserID, s_EmailTypesString);
                IDictionary<string, IDictionary<double, IDictionary<int, DORVIZO_CHECKOUT>>> checkedouts = ImanDbUtils.getCheckoutsForDocuments(docsToPresent);
                foreach (string dbKey in docsToPresent.Keys)
                {
                    // Database names that the session does not hold are skipped here, so rows from
                    // a database not open in this session are never turned into documents.
                    if (InternalContents.InternalSession.InternalDatabases.Contains(dbKey))
                    {
                        Database db = InternalContents.InternalSession.InternalDatabases.InternalItemByName(dbKey);
                        foreach (DORVIZO_DOCMASTER docmaster in docsToPresent[dbKey])
                        {
                            DORVIZO_CHECKOUT checkedout = null;
                            if(checkedouts.ContainsKey(dbKey) && checkedouts[dbKey].ContainsKey(docmaster.DOCNUM) &&
                                checkedouts[dbKey][docmaster.DOCNUM].ContainsKey(docmaster.VERSION))
                            {
                                checkedout = checkedouts[dbKey][docmaster.DOCNUM][docmaster.VERSION];
                            }
                            Document newDoc = Document.GetForWithoutRefresh(db, docmaster, checkedout, null);
                            InternalContents.InternalAdd(newDoc);
                            // The non-search path uses MaxRowsNonSearch both for stopping and for
                            // the Overflow flag below.
                            if (InternalContents.Count >= InternalContents.Databased.Session.MaxRowsNonSearch) break;
                        }
                        if (InternalContents.Count >= InternalContents.Databased.Session.MaxRowsNonSearch) break;
                    }
                }
                InternalContents.Overflow = (InternalContents.Count >= InternalContents.Databased.Session.MaxRowsNonSearch);
            }
            if (SIDedContentsOps.ms_bIsDebugEnabled)
            {
                log.DebugFormat("SIDedContentsOps.Refresh() end: folder id {0} database '{1}'", iFolderId, this.InternalContents.Databased.Database.Name);
            }
        }

        public override void Clear() {
            InternalContents.InternalClear();
        }

        /// <summary>
        /// Writes the membership row first and only then adds to the in-memory list, so a failed
        /// database write leaves the list unchanged.
        /// </summary>
        public override void Add(Content contentToAdd) {
            // 1) Add the document to the folder in the database table DORVIZO_PROJECT_DOCLIST
            Document d = (Document)contentToAdd;

            // if it already belongs to the folder, we don't want to do anything
            if (!ImanDbUtils.documentBelongsToProject(this.InternalContents.Databased.Database.Name, d.Number, this.InternalContents.InternalFolder.FolderID)
                && !ImanDbUtils.addDocumentToProject(this.InternalContents.Databased.Database.Name, d.Number, this.InternalContents.InternalFolder.FolderID, d.InternalProfile.InternalOffsiteDocument.MODIFIED_OFFLINE))
            {
                // Reached only when the document is not yet in the folder and the insert reports
                // failure; if it is already a member the database write is skipped through
                // short-circuit evaluation, but the in-memory add below still runs.
                throw new Exception(MMR.CantAddDocToProject);
            }

            // 2) Add the document to the SIDed folder class (this is the same procedure as adding a doc to a normal folder)
            InternalContents.InternalAdd(contentToAdd);
        }
        
        public override void Remove(Content contentToRemove) {
            // 1) Remove the document from the folder in the database table DORVIZO_PROJECT_DOCLIST
            Document d = (Document)contentToRemove;
            // The result of the delete is not checked, so the in-memory removal below happens
            // whatever the database reports.
            ImanDbUtils.removeDocumentFromProject(this.InternalContents.Databased.Database.Name, d.Number, this.InternalContents.InternalFolder.FolderID);

            // 2) Remove the document from the SIDed folder contents class
            InternalContents.InternalRemove(contentToRemove);
        }

        /// <summary>
        /// Removal by index only changes the in-memory list; no project row is deleted.
        /// </summary>
        public override void Remove(int OneBasedIndexToRemove) {
            InternalContents.InternalRemove(OneBasedIndexToRemove);
        }

        /// <summary>
        /// Add is always refused through this check; every other operation is allowed only when the
        /// folder's effective access is read-write or full control.
        /// </summary>
        public override bool IsOperationAllowed(imContentsOp op) {
            if (op == imContentsOp.IM_CONTENTS_OP_ADD) return false;

            imAccessRight r = (imAccessRight)InternalContents.InternalFolder.EffectiveAccess;
            if (r == imAccessRight.IM_READWRITE || r == imAccessRight.IM_FULLCONTROL)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }

    /// <summary>
    /// Lists a folder's subfolders by reading project rows whose parent is this folder and wrapping
    /// each one as an offline folder object.
    /// </summary>
    public class SIDedFoldersOps : FoldersOpsBase {

        internal override void Refresh()
        {
            InternalFolders.InternalClear();

            IList<DORVIZO_PROJECTS> subFolders = ImanDbUtils.getSubFolders(this.InternalFolders.Database.Name, this.InternalFolders.InternalFolderID);
            if (subFolders != null)
            {
                foreach (DORVIZO_PROJECTS proj in subFolders)
                {
                    // We insist on the RW access because this will be on a top-level (workspace) SIDed folder
                    bool bTryForFullControl = true;
                    // Passing true asks for full-control access to the folder, which matters
                    // because these subfolders sit under a top-level workspace folder.
                    OSFolder folder = OSFolder.GetFor(this.InternalFolders.Database, proj, bTryForFullControl);
                    // A null result means the row could not be turned into a folder, and it is
                    // left out of the list instead of failing the whole refresh.
                    if (folder != null)
                    {
                        InternalFolders.InternalAdd(folder);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Read-only list of every version of one document; the add and remove methods do nothing and
    /// every operation check returns false.
    /// </summary>
    public class VersionsOps : ContentsCollectionOpsBase
    {
        public VersionsOps(Versions contents)
            : base(contents) { }

        public override void Refresh()
        {
            InternalContents.InternalClear();
            string dbName = this.InternalContents.Databased.Database.Name;
            int docNum = ((Versions)this.InternalContents).TargetDocument.Number;
            IList<DORVIZO_DOCMASTER> theVersions = ImanDbUtils.getAllVersionsOfDocument(this.InternalContents.Databased.Database.Name, docNum);
            if (theVersions != null)
            {
                foreach (DORVIZO_DOCMASTER docMaster in theVersions)
                {
                    // Each version is loaded with a full refresh from the database, one load per
                    // version, and not built only from the fetched row. DOCNUM and VERSION are
                    // converted to int for the lookup.
                    Document doc = Document.GetForWithRefresh(this.InternalContents.Databased.Database, Convert.ToInt32(docMaster.DOCNUM), Convert.ToInt32(docMaster.VERSION));
                    InternalContents.InternalAdd(doc);
                }
            }
        }

        public override void Clear()
        {
            InternalContents.InternalClear();
        }

        public override void Add(Content contentToAdd)
        {
        }

        public override void Remove(Content contentToRemove)
        {
        }

        public override void Remove(int OneBasedIndexToRemove)
        {
        }

        public override bool IsOperationAllowed(imContentsOp rt)
        {
            return false;
        }
    } // versions

    /// <summary>
    /// Holds the user's worklist, either for one database or for all databases in the session, kept
    /// ordered by document access time.
    /// </summary>
    public class WorklistOps : ContentsCollectionOpsBase {
        public WorklistOps (WorkAreaWorklistContents contents)
            : base(contents) { }

        public override void Refresh()
        {
            this.InternalContents.InternalClear();
            // A non-null Databased means the list belongs to a single database; otherwise the
            // worklist rows of every database open in the session are merged into one list.
            if (this.InternalContents.Databased != null)
            {
                //this is database worklist
                IList<ImanDbUtils.MobileModeDoc> docsInWorklist = ImanDbUtils.getFullWorklistInfo(this.InternalContents.Databased.Database.Name, InternalContents.InternalSession.UserID);
                if (docsInWorklist != null)
                {
                    foreach (ImanDbUtils.MobileModeDoc mobileModeDoc in docsInWorklist)
                    {
                        // The worklist time from the row is stored on the document;
                        // DoAddToWorklist reads it back to find the oldest entry.
                        Document newDoc = Document.GetForWithoutRefresh(this.InternalContents.Databased.Database, mobileModeDoc.Doc, mobileModeDoc.CheckoutInfo, mobileModeDoc.WorklistTime);
                        InternalContents.InternalAdd(newDoc);
                    }
                }
            }
            else
            {
                foreach (Database db in InternalContents.InternalSession.InternalDatabases)
                {
                    IList<ImanDbUtils.MobileModeDoc> docsInWorklist = ImanDbUtils.getFullWorklistInfo(db.Name, InternalContents.InternalSession.UserID);
                    if (docsInWorklist != null)
                    {
                        foreach (ImanDbUtils.MobileModeDoc mobileModeDoc in docsInWorklist)
                        {
                            Document newDoc = Document.GetForWithoutRefresh(db, mobileModeDoc.Doc, mobileModeDoc.CheckoutInfo, mobileModeDoc.WorklistTime);
                            InternalContents.InternalAdd(newDoc);
                        }
                    }
                }
            }
            // The list is sorted after all databases are merged, so the order holds across
            // databases and not just within each one.
            InternalContents.Sort(new AccessTimeSort());
        }

        public override void Clear()
        {
            // The worklist cannot be cleared in one call; entries must be removed one at a time
            // through Remove.
            throw new NotSupportedException();
        }

        public override void Add(Content contentToAdd)
        {
            DoAddToWorklist((Document)contentToAdd);
            // The full Refresh reloads the list, so an entry whose time was renewed or that was
            // dropped as oldest shows up correctly without patching the list by hand.
            Refresh();
        }

        public override void Remove(Content contentToRemove)
        {
            Document d = (Document)contentToRemove;
            ImanDbUtils.removeFromWorklist(d.Database.Name, InternalContents.InternalSession.UserID, d.Number, d.Version);
            InternalContents.InternalRemove(contentToRemove);
        }

        public override void Remove(int OneBasedIndexToRemove)
        {
            // Removal by index looks up the item and goes through Remove(Content), so the database
            // row is deleted here as well.
            Remove((Content)InternalContents.InternalItemByIndex(OneBasedIndexToRemove));
        }

        /// <summary>
        /// Adding is refused through this check even though Add itself is implemented; every other
        /// operation is allowed.
        /// </summary>
        public override bool IsOperationAllowed(imContentsOp rt)
        {
            if (rt == imContentsOp.IM_CONTENTS_OP_ADD)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Adds a document to its database's worklist in the database. If it is already there, its
        /// row is deleted and inserted again to renew its time. If not, it is inserted when the
        /// email rules allow it, and when the list is over 60 entries the oldest entry for that
        /// database is removed first.
        /// </summary>
        internal static void DoAddToWorklist(Document docToAdd)
        {
            WorkAreaWorklistContents theList = (WorkAreaWorklistContents)docToAdd.Database.Session.WorkArea.Worklist;
            string userid = docToAdd.Database.Session.UserID;
            Database db = (Database)docToAdd.Database;
            // Starting from the current time means any entry with an earlier worklist time can
            // become the oldest candidate.
            DateTime? oldestTime = DateTime.Now;
            int oldestNumber = 0;
            int oldestVersion = 0;

            if (theList.Count > 0)
            {
                // Collections here are one-based, so index 1 is the first entry; it seeds the
                // oldest candidate before the scan.
                Document oldestDoc = (Document)theList.ItemByIndex(1);
                oldestTime = oldestDoc.WorkListEntryTime;
                oldestNumber = oldestDoc.Number;
                oldestVersion = oldestDoc.Version;
            }
            bool docExists = false;
            int count = 0; 

            foreach (Document curDoc in theList)
            {
                if (curDoc.Number == docToAdd.Number &&
                    curDoc.Version == docToAdd.Version &&
                    curDoc.Database.Name == db.Name)
                {
                    // Refresh time by removing it from database and re-adding to the worklist
                    ImanDbUtils.removeFromWorklist(docToAdd.Database.Name, userid, docToAdd.Number, docToAdd.Version);
                    // The re-insert uses the offline-modified flag of the entry already in the
                    // list, not that of the document passed in.
                    ImanDbUtils.addToWorklist(docToAdd.Database.Name, userid, docToAdd.Number, docToAdd.Version, curDoc.InternalProfile.InternalOffsiteDocument.MODIFIED_OFFLINE);
                    docExists = true;
                    break;
                }
                if (curDoc.Database.Name == db.Name)
                {
                    // We need the oldest doc in the worklist for this database
                    if (oldestTime > curDoc.WorkListEntryTime)
                    {
                        oldestTime = curDoc.WorkListEntryTime;
                        oldestNumber = curDoc.Number;
                        oldestVersion = curDoc.Version;
                    }
                }

                if (curDoc.Database.Name == db.Name)
                {
                    count++;
                }

            } // foreach

            // A document already on the list is never inserted again here, and a new one is
            // inserted only when the email-type rules allow it.
            if (docExists == false && CheckIfEmailAndCheckIfAddEmailToWorklist(docToAdd))
            {
                // The limit uses the size of the whole list, which can span several databases,
                // while the entry removed is the oldest one found for this document's database.
                if (theList.Count > 60)
                {
                    ImanDbUtils.removeFromWorklist(db.Name, userid, oldestNumber, oldestVersion);
                }

                ImanDbUtils.addToWorklist(db.Name, userid, docToAdd.Number, docToAdd.Version, docToAdd.InternalProfile.InternalOffsiteDocument.MODIFIED_OFFLINE);
            }
        }

        /// <summary>
        /// Counts the items in a separated list as one for a non-empty string plus one for each
        /// separator that is not the last character. For example, "Word,Outlook,PDF" gives 3,
        /// "Word,Outlook," gives 2, and "" gives 0.
        /// </summary>
        internal static int CountWordsInString(String strWords, String strWordSeparator)
        {
            // If the string is valid then it has at least one word. 
            int iWords = 0; 

            int iLength = strWords.Length;
            if(iLength > 0)
            {
                iWords++;
            }

            // Determine the number of words to read.
            int i = 0; 
            while ( i < iLength ) 
	        {
                // Get the next character out of the word.
                String strChr = strWords.Substring(i, 1);
                i++;
                // The i < iLength test runs after i is advanced, so a separator in the last
                // position does not start a new word.
                if (strChr == strWordSeparator  &&  i < iLength )
                {
                    iWords++;
                }
	        }
            return iWords;
        }

        /// <summary>
        /// Returns the characters from iIndex up to the next separator and moves iIndex past that
        /// separator. For "Word,Outlook" starting at 0, the first call returns "Word" and leaves
        /// iIndex at 5, and the second returns "Outlook" with iIndex at 12.
        /// </summary>
        internal static String GetNextWordFromString(String strWords, String chWordSeparator, ref int /*byRef*/ iIndex)
        {
            // Retrieve the next word from the strings

            // Pull a word from the string if we have one.
            String strWord = ""; 
            int iLength = strWords.Length;
            while ( iIndex < iLength )
            {
                // Get the next character out of the word.
                String strChr = strWords.Substring(iIndex, 1);
                iIndex += 1;
                // If we have a word exit the loop.
                if (strChr.CompareTo(chWordSeparator) == 0 )
                {
                    // The separator itself is never added to the word, but iIndex has already
                    // moved past it, ready for the next call.
                    break;
                }
                strWord += strChr;
            } 
            return strWord;
        }

        // This method checks in configuration data if we want to add the email given.
        // If it has a name that doesn't match the types configured, we should just let it in.
        // If it has a name that matches the list, we should check for "Add To Worklist" value to see if we can add it.
        internal static bool CheckIfEmailAndCheckIfAddEmailToWorklist(Document doc)
        {
            // The default is true, so only a matching type together with a flag other than "Y"
            // blocks the add.
            bool bAddToWorklist = true;

            // There is no configuration information, just return false;
            IManAdditionalProperty confDataPropEmailTypes = null; 
            try 
            {
                confDataPropEmailTypes = doc.Databased.Session.ConfigurationData.ItemByName("Email Types");
            }
            catch (Com.Jaldenex.Exceptions.CollectionException)
            {
                // A missing property is reported as a CollectionException; in that case the
                // document is not added at all, which differs from the unmatched-type case.
                return false;
            }
            // I could not get the confDataPropEmailTypes value
            if (confDataPropEmailTypes == null) return false;

            // Get Email Types string
            String strEmailTypes = confDataPropEmailTypes.Value; // Word & Outlook & [additional types. Produces Word,Outlook,PDF]

            IManAdditionalProperty confDataPropAddEmailsToWorklist = null;
            try
            {
                confDataPropAddEmailsToWorklist = doc.Databased.Session.ConfigurationData.ItemByName("Add Emails To Worklist");
            }
            catch (Com.Jaldenex.Exceptions.CollectionException)
            {
                return false;
            }
            if (confDataPropAddEmailsToWorklist == null) return false;

            // Get AddEmailstoWorklist string
            bool bAddEmailsToWorklist = confDataPropAddEmailsToWorklist.Value.ToUpper().CompareTo("Y") == 0; // Y or N 

            // Get our document type
            String docTypeName = ((INRTDocumentType)doc.Type).Name;

            bool bDocTypeMatched = false;
            String chWordsSeparator = ",";

            // The word count decides how many GetNextWordFromString calls are made, with iIndex
            // carried from one call to the next.
            int iWordCount = CountWordsInString(strEmailTypes, chWordsSeparator);
            // Parse each type out of the properties;
            int iIndex = 0;
            for (int iWordWhacker = 0; iWordWhacker < iWordCount; iWordWhacker++)
            {
                String strDocType = GetNextWordFromString(strEmailTypes, chWordsSeparator, ref iIndex);

                // The match is an exact, case-sensitive comparison, so spaces after commas in the
                // configured list keep a type from matching.
                if (strDocType.CompareTo(docTypeName) == 0)
                {
                    bDocTypeMatched = true;
                    break;
                }
            }
            // For example, with types "Word,Outlook", flag "N" and document type "Outlook", the
            // result is false; with document type "PDF", the result is true.
            if (bDocTypeMatched && !bAddEmailsToWorklist)
            {
                bAddToWorklist = false;
            }

            return bAddToWorklist;
        }

        /// <summary>
        /// Orders documents by AccessTime, oldest first. Objects that are not documents sort ahead
        /// of documents.
        /// </summary>
        internal class AccessTimeSort : IManObjectSort
        {
            public bool Less(IManObject object1, IManObject object2)
            {
                //returns true if the time on the first arg is less than the second one (oldest)
                IManDocument doc1 = object1 as IManDocument;
                IManDocument doc2 = object2 as IManDocument;
                // If the first object is not a document, it counts as less even when the second is
                // not a document either.
                if (doc1 == null) { return true; }
                if (doc2 == null) { return false; }
                return doc1.AccessTime < doc2.AccessTime;
            }
        }
    }
}

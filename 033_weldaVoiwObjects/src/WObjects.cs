/*
 * Holds an ordered list of IWObject items, filled from JSON or from a comma-separated list of IDs.
 * A JSON array is processed element by element. A JSON object is first narrowed to its "data",
 * "profile" or "doc_profile" child, then dispatched by its "wstype" value to a document, folder,
 * workspace, shortcut or email object. Input that is not JSON, or that has no child values, is
 * read as IDs instead. The collection can then be looked up, filtered by type into a new
 * collection, sorted, or cut down in place.
 */
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace weldaVo.iwObjects
{
    [ProgId("weldaVo.iwObjects.WObjects")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("510EB3FF-7C05-471F-9F98-22F309A24D56")]
    [ComVisible(true)]
    public class WObjects : IWObjects, IEnumerable
    {
        private const string TYPE_DOCUMENT = "document";
        private const string TYPE_DOCUMENT_SHORTCUT = "document_shortcut";
        private const string TYPE_DOCUMENT_SEARCH_FOLDER = "documentSearchFolder";

        private const string TYPE_EMAIL = "email";

        private const string TYPE_FOLDER = "folder";
        private const string TYPE_FOLDER_SHORTCUT = "folder_shortcut";

        private const string TYPE_TAB = "tab";

        private const string TYPE_WORKSPACE = "workspace";
        private const string TYPE_WORKSPACE_SHORTCUT = "workspace_shortcut";

        /// <summary>
        /// Shared with callers through InternalList, so changes made there show up here, until
        /// GetSubList replaces the list.
        /// </summary>
        private ArrayList m_list = new ArrayList();

        #region Constractors

        public WObjects()
        { }

        public WObjects(string json)
        {
            Initialize(json);
        }
        #endregion

        #region IWObjects Members
        private void Initialize(string json)
        {
            // Blank input and an empty JSON object both leave the collection empty.
            if (string.IsNullOrWhiteSpace(json) || json == "{}")
            {
                return;
            }

            Log.Debug("WObject:Initialize: " + json);

            JToken token = null;

            // Build token. If not json form, just build wobject.
            try
            {
                // A parse failure leaves token null, so the input is read as IDs below. A bare
                // JSON value such as a number also has no child values and takes that path.
                token = JToken.Parse(json);
            }
            catch
            {
                Log.Warn($"Not valid json file: {json}");
            }

            try
            {
                // handle the json form. and may be not the valid json form.
                if (token != null && token.HasValues)
                {
                    // handle the specific json
                    if (token is JArray)
                    {
                        // Each child of an array is treated as one object.
                        foreach (JToken docToken in token.Children())
                        {
                            ProcessJtoken(docToken);
                        }
                    }
                    else
                    {
                        // The first child that exists among "data", "profile" and "doc_profile" is
                        // used; if none exists, the whole object is used.
                        JToken searchToken = token;
                        // search document and folder's proile token
                        searchToken = token.SelectToken("data") ?? 
                                        token.SelectToken("profile") ?? 
                                        token.SelectToken("doc_profile") ??
                                        token;

                        ProcessJtoken(searchToken);
                    }
                }
                else
                {
                    BuildCollectionFromIDs(json);
                }
            }
            catch (Exception ex)
            {
                // An exception stops processing, but items added before it remain; for example, an
                // array element with no "wstype" ends the loop at that element.
                Log.Error("Initialize WObjects", ex);
            }

        }

        /// <summary>
        /// Build WObject instance from "id1,id2,...,idN" (internal id, for example: server:database!N.V)
        /// </summary>
        private void BuildCollectionFromIDs(string json)
        {
            if(string.IsNullOrEmpty(json))
                return;

            // "a,,b" yields only "a", because the loop stops at the first empty entry; a trailing
            // comma ends it quietly in the same way.
            string[] ids = json.Split(',');
            var util = new InternalUtil();
            foreach (var id in ids)
            {
                if (string.IsNullOrEmpty(id))
                    break;
                
                // When the utility returns nothing, a WObject with no database is built, and it
                // parses the server, database and number from the ID itself.
                var wobj = util.GetPartialObjectInfoFromID(id) ?? new WObject(null, id);
                AddItem(wobj);
            }
        }

        public IWObject ItemByID(string id)
        {
            foreach (IWObject item in m_list)
            {
                // The comparison is ordinal and case-sensitive, and the first match wins.
                if (string.CompareOrdinal(item.ObjectID, id) == 0)
                    return item;
            }

            return null;
        }

        public IWObject Item(int index)
        {
            // An index outside 0 to Count-1 gives null rather than an exception.
            if (index >= 0 && index < m_list.Count)
            {
                return (IWObject)m_list[index];
            }

            return null;
        }

        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        public ArrayList InternalList { get { return m_list; } }

        public void AddItem(IWObject doc)
        {
            if (doc != null)
            {
                m_list.Add(doc);
            }
        }

        public void AppendWObjects(IWObjects colObjects)
        {
            // Items are added as they are, without the null check that AddItem applies.
            if (colObjects != null && colObjects.Count > 0)
            {
                foreach (IWObject wObject in (IEnumerable)colObjects)
                {
                    m_list.Add(wObject);
                }
            }
        }

        public IWObjects Filter(WSTypes type)
        {

            // The result is a new collection that holds the same item references; a type other
            // than document, folder or workspace gives an empty result.
            WObjects results = new WObjects();

            if (type == WSTypes.OT_DOCUMENT)
            {
                foreach (var doc in m_list)
                {
                    // The "is" test also accepts subclasses of WDocument.
                    if (doc is WDocument)
                    {
                        WDocument wdoc = (WDocument)doc;
                        if (wdoc != null)
                            results.AddItem(wdoc);
                    }
                   
                }
            }
            else if (type == WSTypes.OT_FOLDER)
            {
                foreach (var doc in m_list)
                {
                    if (doc is WFolder)
                    {
                        WFolder wfol = (WFolder)doc;
                        if (wfol != null)
                            results.AddItem(wfol);
                    }
                    
                }
            }
            else if (type == WSTypes.OT_WORKSPACE)
            {
                foreach (var doc in m_list)
                {           
                    if (doc is WWorkspace)
                    {
                        WWorkspace wws = (WWorkspace)doc;
                        if (wws != null)
                            results.AddItem(wws);
                    }
                }
            }

            return results;
        }

        public void DescendingSort()
        {
            // When check out a doc on a wlc machine the createdDateTime is wrongly changed to a max value 
            // so we are adding a check for max value ,so that the list won't be sorted on a effed up createdDateTime
            // we are applying the sort for the plugins too as it wont be a issue.
            bool doSort = true;
            if (m_list != null && m_list.Count > 0)
            {

                // Only the first item is inspected; if it is checked out with a minimum or maximum
                // checkout date, the whole list is left unsorted.
                IWObject item = m_list[0] as IWObject;


                if (item is IWDocument && (item as IWDocument).IsCheckedOut)
                {
                    if ((item as IWDocument).checkout_date == DateTime.MinValue || (item as IWDocument).checkout_date == DateTime.MaxValue)
                    {

                        doSort = false;
                    }

                }

            }

            if (doSort)
            {
                m_list.Sort(new WTypenDatetimeComparer());
            }
            
        }

        public void GetSubList(int index = 0, int nCount = 0)
        {
            // A count of 0 leaves the list unchanged.
            if (nCount == 0)
            {
                return;
            }

            // The list is cut only when it is longer than nCount. For example, with 10 items,
            // index 2 and nCount 5 keep items 2 to 6, while index 8 and nCount 5 throw because the
            // range runs past the end.
            if (m_list != null && m_list.Count > nCount)
            {
                // GetRange creates a new list, so an ArrayList obtained earlier from InternalList
                // no longer follows this collection.
                m_list = m_list.GetRange(index, nCount);
            }


        }

        public void Clear()
        {
            m_list.Clear();
        }

        #endregion

        #region Private Methods

        private void ProcessJtoken(JToken docToken)
        {
            if (docToken == null)
            {
                return;
            }

            // A token without "wstype" throws here, and Initialize catches it.
            String wsType = docToken["wstype"].ToString();

            // "document" is matched ignoring case, but "document_shortcut" must match exactly;
            // both create a WDocument. Types not listed below add nothing.
            if (string.Compare(wsType, TYPE_DOCUMENT, true) == 0 ||
               string.Compare(wsType, TYPE_DOCUMENT_SHORTCUT) == 0)
            {
                AddItem(new WDocument(docToken.ToString(), null, null));
            }
            else if (string.Compare(wsType, TYPE_FOLDER, true) == 0)
            {
                AddItem(new WFolder(docToken.ToString(), null));
            }
            else if (string.Compare(wsType, TYPE_FOLDER_SHORTCUT, true) == 0)
            {
                AddItem(new WFolderShortcut(docToken.ToString(), null));
            }
            else if (string.Compare(wsType, TYPE_WORKSPACE, true) == 0)
            {
                AddItem(new WWorkspace(docToken.ToString(), null));
            }
            else if (string.Compare(wsType, TYPE_WORKSPACE_SHORTCUT, true) == 0)
            {
                AddItem(new WWorkspaceShortcut(docToken.ToString(), null));
            }
            else if (string.Compare(wsType, TYPE_EMAIL, true) == 0)
            {
                AddItem(new WEmail(docToken.ToString()));
            }
        }



        #endregion
    }
}

/*
 * Keeps an ordered, attribute-keyed set of search parameters for a DMS search. Each parameter
 * lives in two stores: m_Hashtable maps attribute to parameter for lookups and duplicate checks,
 * and m_ArrayList keeps insertion order for one-based indexing and enumeration. InternalAdd, Clear
 * and RemoveByAttribute update both stores so they stay in step. SetTo rebuilds the collection
 * from another parameters object, and GetFor builds a new collection that way. The Add,
 * ItemByAttribute, ItemByIndex and RemoveByObject members of the several interfaces all route to
 * the same helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode 
{
	[Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMember("Item")]
	public partial class SearchParameters: IManObjectBase, INRTSearchParameters, IManProfileSearchParameters, NRTSearchParameters, IOSProfileSearchParameters
    {
        static SearchParameters() { s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeSearchParameters); }

        public static SearchParameters GetFor( DMS dms, IManProfileSearchParameters manProfs )
        {
            SearchParameters profs = new SearchParameters(dms);
            profs.SetTo(manProfs);
            return profs;
        }

        /// <summary>
        /// Clears first so the result mirrors the source. The source is read with one-based
        /// ItemByIndex, so i+1 runs from 1 to Count. A null source leaves the collection empty and
        /// keeps the previous SearchEmail. A source holding the same attribute twice makes Add
        /// throw partway through, and the items added before the throw remain.
        /// </summary>
        public void SetTo(IManProfileSearchParameters manProfs)
        {
            Clear();
            if (manProfs != null)
            {
                for (int i = 0; i < manProfs.Count; i++)
                {
                    IManProfileSearchParameter pc = manProfs.ItemByIndex(i + 1);
                    Add(pc.Attribute, pc.Value);
                }
                m_SearchEmail = manProfs.SearchEmail;
            }
        }

        /// <summary>
        /// Rejects a duplicate attribute with ObjectAlreadyExists before touching either store, so
        /// a failed add changes nothing. Otherwise the new parameter goes into the hashtable and
        /// onto the end of the list.
        /// </summary>
        private SearchParameter InternalAdd(imProfileAttributeID attr, string val)
        {
            if (m_Hashtable.Contains(attr))
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);

            SearchParameter sp = new SearchParameter(m_DMSed.DMS, attr, val);
            m_Hashtable.Add(attr, sp);
            m_ArrayList.Add(sp);

            return sp;
        }

        #region Interface - NRTSearchParameters
        NRTSearchParameter INRTSearchParameters.Add(AttributeID Attribute, string fieldValue)
        {
            AssertInitialized();
            return InternalAdd((imProfileAttributeID)Attribute, fieldValue);
        }
        #endregion
        #region Interface - IManProfileSearchParameters
        public IManProfileSearchParameter Add(imProfileAttributeID attr, string ValueToAdd)
        {
            AssertInitialized();
            return InternalAdd(attr, ValueToAdd);
        }
        #endregion

        #region Interface - IManFullTextSearchParameters

        public IManFullTextSearchParameter AddFullTextSearch(string ValueToAdd, imFullTextSearchLocation Location)
        {
            AssertInitialized();
            // Full-text parameters are not supported here; after the initialization check, the
            // call always throws.
            throw new System.NotSupportedException();
        }
        #endregion
        #region Interface - IOSProfileSearchParameters
        MobileMode.Interfaces.IOSProfileSearchParameter IOSProfileSearchParameters.Add(imProfileAttributeID attrid, string ValueToAdd)
        {
            AssertInitialized();
            return InternalAdd(attrid, ValueToAdd);
        }
        #endregion

        #region Interface - IManProfileSearchParameters
        /// <summary>
        /// Clears both stores together and leaves SearchEmail unchanged.
        /// </summary>
        public void Clear()
        {
            AssertInitialized();
            m_Hashtable.Clear();
            m_ArrayList.Clear();
        }

        public int Count
        {
            // Counts hashtable entries, which equals the list length while both stores stay in
            // step.
            get { AssertInitialized(); return m_Hashtable.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            AssertInitialized();
            return m_ArrayList.GetEnumerator();
        }
        #endregion
        #region Interface - NRTSearchParameters
        public NRTSearchParameter Item(int OneBasedIndex)
        {
            AssertInitialized();
            // Converts the one-based index to the list's zero-based index, so 1 returns the first
            // parameter added. An index of 0 or Count+1 makes the ArrayList throw
            // ArgumentOutOfRangeException.
            return (SearchParameter)m_ArrayList[OneBasedIndex - 1];
        }
        #endregion
        #region Interface - IManProfileSearchParameters
        public IManProfileSearchParameter ItemByAttribute(imProfileAttributeID Attribute)
        {
            AssertInitialized();
            // The Hashtable indexer returns null for a missing key, and that null is turned into
            // an ObjectDoesNotExist error naming the attribute.
            SearchParameter sp = (SearchParameter)m_Hashtable[Attribute];
            if (sp == null)
                throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, Attribute.ToString(), "SearchParameters");

            return sp;
        }

        public IManProfileSearchParameter ItemByIndex(int OneBasedIndex)
        {
            AssertInitialized();
            return (SearchParameter)m_ArrayList[OneBasedIndex - 1];
        }
        #endregion
        #region Interface - IOSProfileSearchParameters
        IOSProfileSearchParameter IOSProfileSearchParameters.ItemByAttribute(imProfileAttributeID attrid)
        {
            AssertInitialized();
            SearchParameter sp = (SearchParameter)m_Hashtable[attrid];
            if (sp == null)
                throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, attrid.ToString(), "SearchParameters");

            return sp;
        }

        IOSProfileSearchParameter IOSProfileSearchParameters.ItemByIndex(int OneBasedIndex)
        {
            AssertInitialized();
            return (SearchParameter)m_ArrayList[OneBasedIndex - 1];
        }
        #endregion

        #region Interface - IManProfileSearchParameters
        public bool Contains(imProfileAttributeID AttributeToTestFor)
        {
            AssertInitialized();
            return m_Hashtable.Contains(AttributeToTestFor);
        }

        public bool Empty
        {
            get { AssertInitialized(); return m_Hashtable.Count == 0; }
        }


        public bool Overflow
        {
            // Always reports no overflow; Refresh below only runs the initialization check.
            get { AssertInitialized(); return false; }
        }

        public void Refresh()
        {
            AssertInitialized();
        }

        /// <summary>
        /// Removes the key if present, then scans the list for the first parameter with that
        /// attribute. Because InternalAdd allows only one parameter per attribute, a single removal
        /// keeps both stores in step. A missing attribute is a no-op, not an error.
        /// </summary>
        public void RemoveByAttribute(imProfileAttributeID Index)
        {
            AssertInitialized();
            if (m_Hashtable.Contains(Index))
            {
                m_Hashtable.Remove(Index);
            }

            for ( int i = 0; i < m_ArrayList.Count; i++ ) 
            {
                if (((SearchParameter) m_ArrayList[i]).Attribute == Index)
                {
                    m_ArrayList.RemoveAt(i);
                    break;
                }
            }
        }

        public void RemoveByObject(IManProfileSearchParameter ParameterToRemove)
        {
            // Removal goes by the given parameter's attribute, so whatever parameter holds that
            // attribute is removed, not only this exact object.
            RemoveByAttribute(ParameterToRemove.Attribute);
        }
        #endregion
        #region Interface - IOSProfileSearchParameters
        void IOSProfileSearchParameters.RemoveByObject(IOSProfileSearchParameter param)
        {
            RemoveByAttribute(param.Attribute);
        }
        #endregion
        internal imSearchEmail InternalSearchEmail
        {
            set { m_SearchEmail = value; }
            get { return m_SearchEmail; }
        }
        #region Interface - IManProfileSearchParameters
        /// <summary>
        /// Unlike the other members, SearchEmail and InternalSearchEmail skip the initialization
        /// check.
        /// </summary>
        public imSearchEmail SearchEmail
        {
            get { return InternalSearchEmail; }
            set { InternalSearchEmail = value; }
        }
        #endregion
    }
}

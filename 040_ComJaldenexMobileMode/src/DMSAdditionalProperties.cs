/*
 * Exposes a fixed, read-only list of additional properties for one DMS through several COM-facing
 * interfaces. GetFor looks the collection up in the DMS cache by a moniker derived from the DMS
 * moniker. On a miss it builds the collection and fills it once with SetTo. SetTo turns each
 * settings entry into a DMSAdditionalProperty, which is also shared through the cache by SID, and
 * stores it in an ordered list and a by-name map that must stay in step. Lookups go by one-based
 * index or by name, and every public mutator throws CollectionReadOnly, so SetTo is the only path
 * that changes the contents.
 */
using System.Runtime.InteropServices;
using System.Text;
using System;
using Com.Jaldenex;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Collections;

namespace Com.Jaldenex.MobileMode
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class DMSAdditionalProperties : IManObjectBase,
    IOSAdditionalProperties,INRTAdditionalProperties, IManAdditionalProperties
    {
        #region ctor / GetFor

        /// <summary>
        /// Runs once, before the type is first used, so every instance shares the same object type
        /// held in s_Type.
        /// </summary>
        static DMSAdditionalProperties()
        {
            // Object Type
            s_Type =
                new IManObjectTypeClass(imObjectType.imIManObject_Unknown);
        }

        #endregion

        /// <summary>
        /// This is the cache key for the collection. A DMS moniker of D yields
        /// D!DMSAdditionalProperties, so each DMS has one key and at most one cached collection.
        /// </summary>
        public static string GetMonikerFor(DMS dms)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!DMSAdditionalProperties", dms.Moniker);
            return sb.ToString();
        }

        #region GetFor

        public static DMSAdditionalProperties GetFor(DMS dms,
            AdditionalPropertiesSettings additionalPropertiesSettings)
        {

            string mk = GetMonikerFor(dms);

            // see if there is one in the cache
            DMSAdditionalProperties ap = (DMSAdditionalProperties)dms.Cache.Request(mk);

            // On a cache hit the settings argument is ignored and the existing contents are
            // returned unchanged.
            if (ap == null)
            {
                // not in cache, create it.
                ap = new DMSAdditionalProperties(dms);
                // Fills the new collection; if SetTo throws here, the exception propagates out of
                // GetFor and nothing is returned.
                ap.SetTo(additionalPropertiesSettings);

            }


            return ap;
        }
        #endregion

        #region SetTo

        internal void SetTo(AdditionalPropertiesSettings additionalPropertiesSettings)
        {
            // Both collections are emptied together, so the list and the name map agree before
            // refilling starts.
            InternalClear();
            // Settings are read one-based, from 1 through Count inclusive. A Count of zero leaves
            // the collection empty but still marks it initialized.
            for (int i = 1; i <= additionalPropertiesSettings.Count; i++)
            {
                AdditionalPropertySettings aps = additionalPropertiesSettings.ItemByIndex(i);
                // Returns the cached property for this SID if one exists, so the same object can
                // sit in more than one collection.
                DMSAdditionalProperty prop = DMSAdditionalProperty.GetFor(
                    m_DMSed.DMS,
                    aps);
                // A repeated name throws here. The properties added before it stay, and
                // SetInitialized is not reached.
                InternalAdd(prop);
            }
            // Marks the collection initialized only after every entry has been added.
            SetInitialized();
        }
        #endregion
        private void InternalClear()
        {
            m_AdditionalPropertiesByName.Clear();
            m_AdditionalProperties.Clear();
        }

        #region Count,Empty

        internal int InternalCount
        {
            get { return m_AdditionalProperties.Count; }
        }

        internal bool InternalEmpty
        {
            get { return InternalCount == 0; }
        }

        #endregion

        #region Add

        /// <summary>
        /// Keeps the by-name map and the ordered list in step. The duplicate check runs before
        /// either one is touched, so a rejected property lands in neither. Example: adding A then B
        /// gives index 1 = A and index 2 = B, and adding another A throws ObjectAlreadyExists.
        /// </summary>
        internal void InternalAdd(DMSAdditionalProperty additionalProperty)
        {

            //check for uniquness
            if (m_AdditionalPropertiesByName.ContainsKey(additionalProperty.InternalName))
            {

                throw new CollectionException(

                    CollectionException.CollectionErrors.ObjectAlreadyExists);
            }
            m_AdditionalPropertiesByName.Add(additionalProperty.InternalName, additionalProperty);
            m_AdditionalProperties.Add(additionalProperty);
        }

        #endregion

        #region ItemByIndex,ItemByName,ItemByVariant

        /// <summary>
        /// Dispatches on the runtime type. A boxed int goes to the index lookup, and anything else
        /// is cast to string, so a long or any other non-string value throws InvalidCastException
        /// at the cast.
        /// </summary>
        internal DMSAdditionalProperty InternalItem(Object StringOrIntIndex)
        {
            if (StringOrIntIndex is int)
            {
                return InternalItemByIndex((int)StringOrIntIndex);

            }
            else
            {
                return InternalItemByName((string)StringOrIntIndex);
            }

        }

        /// <summary>
        /// The index is one-based. With three entries, 3 reads list slot 2, and 4 throws
        /// RangeException IndexOutOfRange.
        /// </summary>
        internal DMSAdditionalProperty InternalItemByIndex(int OneBasedIndex)
        {
            if (OneBasedIndex > m_AdditionalProperties.Count) throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            return (DMSAdditionalProperty)m_AdditionalProperties[OneBasedIndex - 1];
        }

        /// <summary>
        /// A missing name throws ObjectDoesNotExist, carrying the name and the collection type,
        /// rather than returning null.
        /// </summary>
        internal DMSAdditionalProperty InternalItemByName(string name)
        {
            if (false == m_AdditionalPropertiesByName.ContainsKey(name))
                throw new CollectionException(
                    CollectionException.CollectionErrors.ObjectDoesNotExist,
                    name, "DMSAdditionalProperties");
            return (DMSAdditionalProperty)m_AdditionalPropertiesByName[name];
        }

        internal bool InternalContainsByName(string name)
        {
            return m_AdditionalPropertiesByName.ContainsKey(name);
        }

        #endregion

        public DMS InternalDMS { get { return m_DMSed.DMS; } }
        public DMSed DMSed { get { return m_DMSed; } }
    

        #region IManAdditionalProperties

        #region IEnumerable

        /// <summary>
        /// Enumerates in the order SetTo added the entries, which is the same order ItemByIndex
        /// uses.
        /// </summary>
        public IEnumerator GetEnumerator()
        {

            return m_AdditionalProperties.GetEnumerator();
        }

        #endregion

        #region Item

        public NRTAdditionalProperty Item(object Index)
        {
            return InternalItem(Index);
        }

        #endregion

        #region Remove,Clear

        /// <summary>
        /// Every mutator on this collection throws CollectionReadOnly; the contents change only
        /// through SetTo.
        /// </summary>
        public void Remove(Object IdOrIndexOrObject)
        {

            //No touching
            throw new CollectionException(
                CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public void Clear()
        {
            throw new CollectionException(
                CollectionException.CollectionErrors.CollectionReadOnly);
        }

        #endregion

        #region Add

        public NRTAdditionalProperty Add(string Name,string val)
        {
            throw new CollectionException(
                CollectionException.CollectionErrors.CollectionReadOnly);
        }

        #endregion

        #region Refresh

        /// <summary>
        /// Does nothing; the contents stay as SetTo left them.
        /// </summary>
        public void Refresh()
        {
            //No refresh
        }

        #endregion

        #region Count

        public int Count
        {
            get { return InternalCount; }
        }

        #endregion

        #region ItemByName

        public IManAdditionalProperty ItemByName(string val)
        {
            return InternalItemByName(val);
        }

        #endregion

        #region RemoveByName

        public void RemoveByName(string val)
        {

            //No touching
            throw new CollectionException(
                CollectionException.CollectionErrors.CollectionReadOnly);

        }

        #endregion

        #region ContainsByName,

        public bool ContainsByName(string val)
        {
            return InternalContainsByName(val);
        }

        #endregion

        #region RemoveByIndex

        public void RemoveByIndex(int val)
        {
            //No touching
            throw new CollectionException(
                CollectionException.CollectionErrors.CollectionReadOnly);
        }

        #endregion

        #region Add

        IManAdditionalProperty IManAdditionalProperties.Add(string Name,string val)
        {
            throw new CollectionException(
                CollectionException.CollectionErrors.CollectionReadOnly);

        }

        #endregion

        #region ItemByIndex

        public IManAdditionalProperty ItemByIndex(int val)
        {
            return InternalItemByIndex(val);

        }

        #endregion

        #endregion

        #region IOSAdditionalProperties
        IOSAdditionalProperty IOSAdditionalProperties.ItemByIndex(int OneBasedIndex)
        {
            return InternalItemByIndex(OneBasedIndex);

        }

        IOSAdditionalProperty IOSAdditionalProperties.ItemByName(string name)
        {
            return InternalItemByName(name);

        }
        #endregion

        /// <summary>
        /// True when the ordered list holds no entries, which is also the case after SetTo runs
        /// with zero settings.
        /// </summary>
        public bool Empty
        {
            get { return InternalEmpty; }
        }
    }
}

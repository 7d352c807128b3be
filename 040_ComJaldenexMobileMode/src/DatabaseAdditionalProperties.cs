/*
 * Exposes a fixed, read-only list of additional properties for one database through several
 * COM-facing interfaces, including NRTAdditionalProperties. GetFor looks the collection up by a
 * moniker derived from the database moniker, in the DMS cache reached through the database's
 * session. On a miss it builds the collection and fills it once with SetTo. SetTo turns each
 * settings entry into a DatabaseAdditionalProperty, shared through the cache by SID, and stores it
 * in an ordered list and a by-name map kept in step. Lookups go by one-based index or by name, and
 * every public mutator throws CollectionReadOnly, so SetTo alone changes the contents.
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
    public partial class DatabaseAdditionalProperties : IManObjectBase,
    IOSAdditionalProperties, INRTAdditionalProperties, NRTAdditionalProperties, IManAdditionalProperties
    {
        #region ctor / GetFor

        /// <summary>
        /// Runs once, before first use, so all instances share one object type held in s_Type.
        /// </summary>
        static DatabaseAdditionalProperties()
        {
            // Object Type
            s_Type =
                new IManObjectTypeClass(imObjectType.imIManObject_Unknown);
        }

        #endregion

        /// <summary>
        /// A database moniker of B yields B!DatabaseAdditionalProperties, one key per database, so
        /// each database has its own cached collection.
        /// </summary>
        public static string GetMonikerFor(Database db)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!DatabaseAdditionalProperties", db.Moniker);
            return sb.ToString();
        }

        #region GetFor

        public static DatabaseAdditionalProperties GetFor(Database db,
            AdditionalPropertiesSettings additionalPropertiesSettings)
        {

            string mk = GetMonikerFor(db);

            // see if there is one in the cache
            DatabaseAdditionalProperties ap = (DatabaseAdditionalProperties)db.Sessioned.DMS.Cache.Request(mk);

            // On a cache hit the settings argument is ignored and the existing contents come back
            // as they are.
            if (ap == null)
            {
                // not in cache, create it.
                ap = new DatabaseAdditionalProperties(db);
                // Fills the new collection once; any exception from SetTo propagates out of
                // GetFor.
                ap.SetTo(additionalPropertiesSettings);

            }


            return ap;
        }
        #endregion

        #region SetTo

        internal void SetTo(AdditionalPropertiesSettings additionalPropertiesSettings)
        {
            // Empties the name map and the list together, so neither one keeps entries the other
            // has lost.
            InternalClear();
            // The settings index runs from 1 through Count inclusive. Zero settings give an empty
            // collection that is still marked initialized.
            for (int i = 1; i <= additionalPropertiesSettings.Count; i++)
            {
                AdditionalPropertySettings aps = additionalPropertiesSettings.ItemByIndex(i);
                // Reuses a cached property with the same SID when there is one, so one object can
                // belong to several collections.
                DatabaseAdditionalProperty prop = DatabaseAdditionalProperty.GetFor(
                    m_Databased.Database,
                    aps);
                // A duplicate name throws here. The earlier entries remain, and SetInitialized is
                // skipped.
                InternalAdd(prop);
            }
            // Runs only once the loop finishes without throwing.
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
        /// The duplicate check comes first, so a rejected property reaches neither the map nor the
        /// list. Example: after A and B are added, ItemByIndex(2) is B, and adding a second A
        /// throws ObjectAlreadyExists.
        /// </summary>
        internal void InternalAdd(DatabaseAdditionalProperty additionalProperty)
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
        /// A boxed int selects the index lookup. Any other value is cast to string, so a non-int,
        /// non-string value throws InvalidCastException at the cast.
        /// </summary>
        internal DatabaseAdditionalProperty InternalItem(Object StringOrIntIndex)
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
        /// The index is one-based. With two entries, 2 reads list slot 1, and 3 throws
        /// RangeException IndexOutOfRange.
        /// </summary>
        internal DatabaseAdditionalProperty InternalItemByIndex(int OneBasedIndex)
        {
            if (OneBasedIndex > m_AdditionalProperties.Count) throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            return (DatabaseAdditionalProperty)m_AdditionalProperties[OneBasedIndex - 1];
        }

        /// <summary>
        /// A missing name throws ObjectDoesNotExist. The message text includes the database name,
        /// so for a database named Main it reads DatabaseAdditionalProperties for Main.
        /// </summary>
        internal DatabaseAdditionalProperty InternalItemByName(string name)
        {
            if (false == m_AdditionalPropertiesByName.ContainsKey(name))
                throw new CollectionException(
                    CollectionException.CollectionErrors.ObjectDoesNotExist,
                    name, "DatabaseAdditionalProperties for " + InternalDatabase.Name);
            return (DatabaseAdditionalProperty)m_AdditionalPropertiesByName[name];
        }

        internal bool InternalContainsByName(string name)
        {
            return m_AdditionalPropertiesByName.ContainsKey(name);
        }

        #endregion

        public Database InternalDatabase { get { return m_Databased.Database; } }
        public Databased Databased { get { return m_Databased; } }


        #region IManAdditionalProperties

        #region IEnumerable

        /// <summary>
        /// Yields the entries in the order they were added, matching the order ItemByIndex uses.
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
        /// Every mutating member throws CollectionReadOnly; only SetTo alters the contents.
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
        /// Does nothing, so the contents stay as SetTo built them.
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

        IManAdditionalProperty IManAdditionalProperties.Add(string Name, string val)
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
        /// True when the ordered list is empty.
        /// </summary>
        public bool Empty
        {
            get { return InternalEmpty; }
        }
    }
}

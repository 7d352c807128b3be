/*
 * Provides a read-only, one-based collection of a database's additional properties, looked up by
 * index or by name and shared through the DMS cache under a per-database moniker. GetFor returns
 * the cached collection if one exists; otherwise it builds a new one and fills it through SetTo,
 * which clears the collection and adds one DatabaseAdditionalProperty per settings entry. Each
 * property is kept both in an ordered list and in a name-keyed map, and InternalAdd keeps the two
 * in step. The public add, remove and clear members throw CollectionReadOnly, so the contents
 * change only through SetTo and InternalAdd.
 */
using System;
using System.Text;

using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Mixins;

using Com.Jaldenex.Exceptions;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode
{
    [global::System.Runtime.InteropServices.ComVisible(true)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class DatabaseAdditionalProperties : IManObjectBase, INRTAdditionalProperties, IOSAdditionalProperties, NRTAdditionalProperties
    {
        public static string GetMonikerFor(Database db)
        {
            StringBuilder builder = new StringBuilder();
            // The result is the database moniker plus a fixed suffix; for a database moniker "DB1"
            // it is "DB1!DatabaseAdditionalProperties".
            builder.AppendFormat("{0}!DatabaseAdditionalProperties", db.Moniker);
            return builder.ToString();
        }

        public static DatabaseAdditionalProperties GetFor(Database db, AdditionalPropertiesSettings additionalPropertiesSettings)
        {
            String monikerFor = GetMonikerFor(db);
            // A cached collection is returned as it is, and the settings passed in are not applied
            // to it; only a cache miss builds a new collection and fills it from those settings.
            DatabaseAdditionalProperties cachedDatabaseProperties = (DatabaseAdditionalProperties)db.Sessioned.DMS.Cache.Request(monikerFor);
            if (null == cachedDatabaseProperties)
            {
                cachedDatabaseProperties = new DatabaseAdditionalProperties(db);
                cachedDatabaseProperties.SetTo(additionalPropertiesSettings);
            }

            return cachedDatabaseProperties;
        }

        internal void SetTo(AdditionalPropertiesSettings additionalPropertiesSettings)
        {
            // Clearing first means a repeated call replaces the contents rather than appending to
            // them. Settings are read with one-based indexes, 1 through Count. Each property is
            // obtained through its own cache, so a property instance can be shared with other
            // holders.
            InternalClear();
            for (int i = 1; i <= additionalPropertiesSettings.Count; i++)
            {
                AdditionalPropertySettings aps = additionalPropertiesSettings.ItemByIndex(i);
                DatabaseAdditionalProperty dap = DatabaseAdditionalProperty.GetFor(m_Databased.Database, aps);
                InternalAdd(dap);
            }
            // This runs only after every entry has been added; if InternalAdd throws on a
            // duplicate name, the collection stays partly filled and is not marked initialized.
            SetInitialized();
        }

        //  Internal Methods
        private void InternalClear()
        {
            // The map and the list are cleared together so that lookups by name and by index stay
            // consistent.
            m_AdditionalPropertiesByName.Clear();
            m_AdditionalProperties.Clear();
        }

        internal int InternalCount
        {
            get { return m_AdditionalProperties.Count; }
        }

        internal bool InternalEmpty
        {
            get { return (0 == InternalCount); }
        }

        internal void InternalAdd(DatabaseAdditionalProperty additionalProperty)
        {
            // The name is checked before either collection changes, so a duplicate leaves both the
            // map and the list as they were. The order of the list follows the order of the
            // settings.
            if (m_AdditionalPropertiesByName.ContainsKey(additionalProperty.InternalName))
            {
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
            }
            m_AdditionalPropertiesByName.Add(additionalProperty.InternalName, additionalProperty);
            m_AdditionalProperties.Add(additionalProperty);
        }

        internal DatabaseAdditionalProperty InternalItem(object StringOrIntIndex)
        {
            // Only a boxed int is treated as an index. Any other value is cast to string, so a
            // value of another type fails at the cast before any lookup.
            if (StringOrIntIndex is int)
            {
                return InternalItemByIndex((int)StringOrIntIndex);
            }
            else
            {
                return InternalItemByName((string)StringOrIntIndex);
            }
        }

        internal DatabaseAdditionalProperty InternalItemByIndex(int OneBasedIndex)
        {
            // Indexes are one-based. With three items, index 3 reads list slot 2 and index 4
            // raises RangeException.
            if (OneBasedIndex > m_AdditionalProperties.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
            return (DatabaseAdditionalProperty)m_AdditionalProperties[OneBasedIndex - 1];
        }

        internal DatabaseAdditionalProperty InternalItemByName(string name)
        {
            if (!m_AdditionalPropertiesByName.ContainsKey(name))
            {
                // The error carries the missing name and the database name.
                throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, name, "DatabaseAdditionalProperties for " + this.InternalDatabase.Name);
            }
            return (DatabaseAdditionalProperty)m_AdditionalPropertiesByName[name];
        }

        internal bool InternalContainsByName(string name)
        {
            return m_AdditionalPropertiesByName.ContainsKey(name);
        }

        //  Internal Properties
        public Database InternalDatabase
        {
            get { return m_Databased.Database; }
        }

        //  Public Properties
        public Databased Databased
        {
            get { return m_Databased; }
        }

        //  IEnumerator
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_AdditionalProperties.GetEnumerator();
        }

        //  NRTAdditionalProperties interface
        public NRTAdditionalProperty Item(object Index)
        {
            return InternalItem(Index);
        }

        public void Remove(object IdOrIndexOrObject)
        {
            // Every mutating member of the public interfaces throws CollectionReadOnly; the
            // contents change only through SetTo.
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public void Clear()
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public NRTAdditionalProperty Add(string Name, string val)
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        /// <summary>
        /// Refresh does nothing, so the contents stay as SetTo last left them.
        /// </summary>
        public void Refresh()
        {
        }

        public int Count
        {
            get { return InternalCount; }
        }

        //  IManAdditionalProperties interface
        public IManAdditionalProperty ItemByName(string val)
        {
            return InternalItemByName(val);
        }

        public void RemoveByName(string val)
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public bool ContainsByName(string val)
        {
            return InternalContainsByName(val);
        }

        public void RemoveByIndex(int val)
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        IManAdditionalProperty IManAdditionalProperties.Add(string Name, string val)
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public IManAdditionalProperty ItemByIndex(int val)
        {
            return InternalItemByIndex(val);
        }

        //  IOSAdditionalProperties
        IOSAdditionalProperty IOSAdditionalProperties.ItemByIndex(int OneBasedIndex)
        {
            return InternalItemByIndex(OneBasedIndex);
        }

        IOSAdditionalProperty IOSAdditionalProperties.ItemByName(string name)
        {
            return InternalItemByName(name);
        }

        public bool Empty
        {
            get { return InternalEmpty; }
        }

        static DatabaseAdditionalProperties()
        {
            // s_Type identifies objects of this class by their imObjectType.
            s_Type = new IManObjectTypeClass(imObjectType.DatabaseAdditionalProperties);
        }

    }//  class DatabaseAdditionalProperties

}//  namespace Com.Jaldenex.MobileMode

/*
 * Represents a database's profile attribute definitions as COM-visible objects, one per attribute
 * ID, together with a collection keyed by ID. Each GetFor builds a moniker from the database
 * moniker and the attribute ID and asks the session's DMS cache for it. It constructs a new object
 * only when the cache returns null. Each constructor registers the new object in the cache under
 * that moniker before marking it initialized. AttributeDefinitions.GetFor reads the portable
 * session's definitions for the database by name and turns each into a cached AttributeDefinition.
 * It then indexes them by ID, so lookups and enumeration are served from memory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Mixins;

using iPortable;
using AttributeID = Com.Jaldenex.WorkSite.weldaVo.AttributeID;

namespace Com.Jaldenex.MobileMode
{
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMember("Caption")]
    public partial class AttributeDefinition :
        IManObjectBase,
        Com.Jaldenex.WorkSite.weldaVo.IManAttributeDefinition,
        Com.Jaldenex.WorkSite.weldaVo.IManObject,
        Com.Jaldenex.WorkSite.weldaVo.INRTAttributeDefinition,
        Com.Jaldenex.MobileMode.Interfaces.IOSAttributeDefinition,
        Com.Jaldenex.MobileMode.Interfaces.IOSObject,
        Com.Jaldenex.WorkSite.weldaVo.NRTAttributeDefinition
    {
        /// <summary>
        /// Runs once for the type; every instance passes this shared object-type descriptor to the
        /// base constructor.
        /// </summary>
        static AttributeDefinition()
        {
            s_Types = new IManObjectTypeClass(Com.Jaldenex.WorkSite.weldaVo.imObjectType.imAttributeDefinition);
        }

        /// <summary>
        /// Builds a definition from separate values, as AttributeDefinitions does for a missing
        /// imCUSTOM1 entry. Because it adds itself to the cache, a later GetFor with the same
        /// database and ID returns this instance instead of building a new one.
        /// </summary>
        private AttributeDefinition(Database db, imProfileAttributeID attid, imAttributeType atttype, int size, string caption, string fieldname)
            : base(s_Types, GetMonikerFor(db, attid))
        {
            this.m_AttrID = attid;
            this.m_Caption = caption;
            this.m_FieldName = fieldname;
            this.m_AttrType = atttype;
            this.m_Size = size;

            this.m_Databased = new Com.Jaldenex.MobileMode.Mixins.Databased(db);

            // Registering here rather than in GetFor means every construction path puts the object
            // in the cache.
            m_Databased.DMS.Cache.Add(this.Moniker, this);

            SetInitialized();
        }

        /// <summary>
        /// Copies the ID, caption, field name, type and size out of the portable definition; the
        /// object keeps no reference to the portable definition afterwards.
        /// </summary>
        private AttributeDefinition(Database db, iPortable.INRTAttributeDefinition attrdef)
            : base(s_Types, GetMonikerFor(db, attrdef))
        {
            this.m_AttrID = attrdef.AttrID;
            this.m_Caption = attrdef.Caption;
            this.m_FieldName = attrdef.FieldName;
            this.m_AttrType = attrdef.Type;
            this.m_Size = attrdef.Size;

            this.m_Databased = new Com.Jaldenex.MobileMode.Mixins.Databased(db);

            m_Databased.DMS.Cache.Add(this.Moniker, this);

            SetInitialized();
        }

         
        /// <summary>
        /// The key depends only on the database moniker and the numeric attribute ID. For example,
        /// database moniker "D" and an ID with value 5 give "D!AttributeDefinition:5:". The ID
        /// overload produces the same string, so both GetFor overloads share one cache entry per
        /// attribute.
        /// </summary>
        internal static string GetMonikerFor(Database db, iPortable.INRTAttributeDefinition attrdef)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0}!AttributeDefinition:{1}:", db.Moniker, (int)attrdef.AttrID);

            return builder.ToString();
        }

        /// <summary>
        /// Returns the cached definition for this database and ID, or constructs one, which adds
        /// itself to the cache. The cast assumes that whatever is cached under this moniker is an
        /// AttributeDefinition; any other object there makes it throw InvalidCastException.
        /// </summary>
        internal static AttributeDefinition GetFor(Database db, iPortable.INRTAttributeDefinition attrdef)
        {
            string moniker = AttributeDefinition.GetMonikerFor(db, attrdef);
            var att = (AttributeDefinition)db.Sessioned.DMS.Cache.Request(moniker);

            if (att == null)
            {
                att = new AttributeDefinition(db, attrdef);
            }

            return att;
        }
        internal static string GetMonikerFor(Database db, imProfileAttributeID attid)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0}!AttributeDefinition:{1}:", db.Moniker, (int)attid);

            return builder.ToString();
        }
        /// <summary>
        /// When the cache already holds this ID, the passed type, size, caption and field name are
        /// ignored and the cached values are kept unchanged.
        /// </summary>
        internal static AttributeDefinition GetFor(Database db, imProfileAttributeID attid, imAttributeType atttype, int size, string caption, string fieldname)
        {
            string moniker = AttributeDefinition.GetMonikerFor(db, attid);
            var att = (AttributeDefinition)db.Sessioned.DMS.Cache.Request(moniker);

            if (att == null)
            {
                att = new AttributeDefinition(db, attid, atttype, size, caption, fieldname);
            }

            return att;
        }




        #region IManAttributeDefinition Members

        /// <summary>
        /// Every getter here calls AssertInitialized first; both constructors call SetInitialized
        /// as their last step.
        /// </summary>
        public imProfileAttributeID AttrID
        {
            get
            {
                AssertInitialized();
                return this.m_AttrID;
            }
        }
        // for internal use
        AttributeID Com.Jaldenex.WorkSite.weldaVo.INRTAttributeDefinition.AttrID
        {
            get
            {
               // Converts the stored ID by numeric value, so the result is the AttributeID with
               // the same number as the imProfileAttributeID.
               AssertInitialized();
                return (AttributeID)this.m_AttrID;
            }
        }

        public string FieldName
        {
            get
            {
                AssertInitialized();
                return this.m_FieldName;
            }
        }

        public string Caption
        {
            get
            {
                AssertInitialized();
                return this.m_Caption;
            }
            // Changes only this object's field, and nothing is written back to the portable
            // definition. GetFor hands out the cached instance, so every holder of that instance
            // sees the new caption.
            set
            {
                AssertInitialized();
                this.m_Caption = value;
            }
        }

        public int Size
        {
            get
            {
                AssertInitialized();
                return this.m_Size;
            }
        }

        public imAttributeType Type
        {
            get
            {
                AssertInitialized();
                return this.m_AttrType;
            }
        }
        AttributeType Com.Jaldenex.WorkSite.weldaVo.INRTAttributeDefinition.Type
        {
            get
            {
                // Like the explicit AttrID above, this maps by numeric value, here to
                // AttributeType.
                AssertInitialized();
                return (AttributeType)this.m_AttrType;
            }
        }
        #endregion
    }

    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMember("Item")]
    public partial class AttributeDefinitions :
        IManObjectBase,
        IManAttributeDefinitions,
        IManObject,
        Com.Jaldenex.WorkSite.weldaVo.INRTAttributeDefinitions,
        System.Collections.IEnumerable,
        Com.Jaldenex.MobileMode.Interfaces.IOSAttributeDefinitions,
        Com.Jaldenex.MobileMode.Interfaces.IOSObject,
        Com.Jaldenex.WorkSite.weldaVo.NRTAttributeDefinitions
    {
        static AttributeDefinitions()
        {
            s_Types = new IManObjectTypeClass(Com.Jaldenex.WorkSite.weldaVo.imObjectType.imAttributeDefinitions);
        }        
        /// <summary>
        /// Builds the ID-keyed table from the portable definitions and makes sure imCUSTOM1 is
        /// present. It then copies the values into an array for enumeration.
        /// </summary>
        private AttributeDefinitions(Database db, iPortable.INRTAttributeDefinitions attrdefs)
            : base(s_Types, GetMonikerFor(db))
        {
            this.m_Databased = new Com.Jaldenex.MobileMode.Mixins.Databased(db);

            // The collection is cached before its table is filled; GetFor constructs it only when
            // the cache lookup misses.
            m_Databased.DMS.Cache.Add(this.Moniker, this);

            m_HashTable = new System.Collections.Hashtable();

            foreach (iPortable.INRTAttributeDefinition attr in attrdefs)
            {
                AttributeDefinition def = AttributeDefinition.GetFor(db, attr);
                // Hashtable.Add throws ArgumentException if two portable definitions resolve to
                // the same AttrID, so the source list must not repeat an ID.
                m_HashTable.Add(def.AttrID, def);
            }
            
            // The Hashtable indexer returns null for a missing key. So whenever the portable list
            // lacks imCUSTOM1, a text-typed definition with size -1 and an empty caption and field
            // name is added. The table therefore always contains imCUSTOM1.
            if (m_HashTable[imProfileAttributeID.imCUSTOM1] == null)
            {
                AttributeDefinition def = AttributeDefinition.GetFor(db, imProfileAttributeID.imCUSTOM1, imAttributeType.imTextType, -1, "", "");
                m_HashTable.Add(imProfileAttributeID.imCUSTOM1, def);
            }

            // The array holds the same definitions as the table, in the table's enumeration order,
            // which need not match the order of the portable list.
            m_AttrDefs = new AttributeDefinition[m_HashTable.Count];

            int count = 0;
            foreach (System.Collections.DictionaryEntry de in m_HashTable)
            {
                m_AttrDefs[count++] = (AttributeDefinition)de.Value;
            }

            SetInitialized();
        }


        /// <summary>
        /// There is one key per database, for example "D!AttributeDefinitions", so all callers for
        /// a database share one collection.
        /// </summary>
        internal static string GetMonikerFor(Database db)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0}!AttributeDefinitions", db.Moniker);

            return builder.ToString();
        }

        internal static AttributeDefinitions GetFor(Database db)
        {
            // The portable definitions are fetched by database name on every call, before the
            // cache is checked, though only a cache miss uses them.
            iPortable.INRTAttributeDefinitions def_attrs = ((iPortable.INRTSession)db.Sessioned.DMS.InternalPortableSession).Databases.Item(db.Name).AttributeDefinitions;

            string moniker = AttributeDefinitions.GetMonikerFor(db);
            var defs = (AttributeDefinitions)db.Sessioned.DMS.Cache.Request(moniker);

            if (defs == null)
            {
                defs = new AttributeDefinitions(db, def_attrs);
            }


            return defs;
        }

        /// <summary>
        /// Shared lookup behind every Item and ItemByID path. A missing ID raises RangeException
        /// IndexOutOfRange instead of returning null.
        /// </summary>
        private AttributeDefinition InternalItemByID(imProfileAttributeID attrid)
        {
            AttributeDefinition def = (AttributeDefinition)m_HashTable[attrid];
            if (def == null)
            {
                throw(new Exceptions.RangeException(Exceptions.RangeException.RangeErrors.IndexOutOfRange));
            }

            return def;
        }

        #region IManAttributeDefinitions Members

        public IManAttributeDefinition ItemByID(imProfileAttributeID val)
        {
            AssertInitialized();
            return InternalItemByID(val);
        }
        IOSAttributeDefinition IOSAttributeDefinitions.ItemByID(imProfileAttributeID attrID)
        {
            AssertInitialized();
            return (InternalItemByID(attrID));
        }

        /// <summary>
        /// Converts the index to imProfileAttributeID before the lookup. The table is keyed by
        /// boxed imProfileAttributeID values, and a key boxed as another type would not match.
        /// </summary>
        private AttributeDefinition InternalItem(object attrid)
        {
            if (attrid is imProfileAttributeID)
            {
                return (InternalItemByID((imProfileAttributeID)attrid));
            }
            else if (attrid is AttributeID)
            {
                // A boxed enum must be unboxed as its own type first, which is why AttributeID is
                // cast before it is converted by number to imProfileAttributeID.
                return (InternalItemByID((imProfileAttributeID)(AttributeID)attrid));
            }
            else if (attrid is int )
            {
                // An int is taken as the numeric attribute ID.
                return (InternalItemByID((imProfileAttributeID)attrid));
            }
            else
            {
                // Any other index type, such as a string caption or a boxed long, raises
                // RangeException IndexTypeUnknown.
                throw (new Exceptions.RangeException(Exceptions.RangeException.RangeErrors.IndexTypeUnknown));
            }
        }

        public IManAttributeDefinition Item(object Index)
        {
            AssertInitialized();
            return InternalItem(Index);
        }
        NRTAttributeDefinition Com.Jaldenex.WorkSite.weldaVo.INRTAttributeDefinitions.Item(object Index)
        {
            AssertInitialized();
            return InternalItem(Index);
        }
        IOSAttributeDefinition IOSAttributeDefinitions.Item(object index)
        {
            AssertInitialized();
            return (InternalItem(index));
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumerates the array built in the constructor, not the hashtable.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            AssertInitialized();
            return m_AttrDefs.GetEnumerator();
        }

        #endregion

        #region IManAttributeDefinitions Members


        public int Count
        {
            get
            {
                AssertInitialized();
                // Equals the array length, since the table and the array hold the same entries.
                return (m_HashTable.Count);
            }
        }

        #endregion
    }
}

/*
 * Holds one additional property for a database, made of a name, a value and a SID, and shares it
 * through the DMS cache. GetFor derives a moniker from the database moniker and the SID and looks
 * it up through the database's session. On a miss it constructs a new object, which adds itself to
 * the cache reached through its Databased and marks itself initialized. The internal getters
 * assert initialization, but the setters do not.
 */
using System.Runtime.InteropServices;
using System.Text;
using System;
using Com.Jaldenex;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class DatabaseAdditionalProperty : IManObjectBase,
    IOSAdditionalProperty, INRTAdditionalProperty, NRTAdditionalProperty
    {
        #region ctor

        /// <summary>
        /// Runs once, before first use, and gives every instance the additional-field object type.
        /// </summary>
        static DatabaseAdditionalProperty()
        {
            // Object Type
            s_Type =
                new IManObjectTypeClass(imObjectType.imPreferences_AdditionalField);
        }

        public DatabaseAdditionalProperty(Database db, string name, string val, int sid)
            : base(DatabaseAdditionalProperty.s_Type,
                    DatabaseAdditionalProperty.GetMonikerFor(db, sid))
        {
            // The object is added to the cache during construction, so later lookups by the same
            // moniker can find it without rebuilding it.
            m_Databased = new Databased(db);
            m_Databased.DMS.Cache.Add(this.Monikered, this);

            m_SID = sid;
            // Sets the name and value and marks the object initialized, so the asserting getters
            // can be used from here on.
            Initialize(name, val);
        }

        #endregion

        #region Properties
        internal String InternalName
        {
            get
            {
                AssertInitialized();
                return m_Name;

            }
            set
            {
                m_Name = value;
            }
        }
        internal string InternalValue
        {
            get
            {
                AssertInitialized();
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }

        internal int InternalSID
        {
            get
            {
                AssertInitialized();
                return m_SID;
            }
            set
            {
                m_SID = value;
            }
        }
        #endregion

        #region Initialize
        public void Initialize(string name, string val)
        {
            m_Name = name;
            m_Value = val;
            SetInitialized();
        }
        #endregion

        #region GetMonikerFor
        /// <summary>
        /// The key is built from the database moniker and the SID only. Moniker B with sid 12 gives
        /// B!DatabaseAdditionalProperty:12:, so two settings with the same SID but different names
        /// map to one object.
        /// </summary>
        public static string GetMonikerFor(Database db, int sid)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!DatabaseAdditionalProperty:{1}:", db.Moniker, sid);
            return sb.ToString();

        }
        #endregion

        #region GetFor
        /// <summary>
        /// When the object is already cached, the settings' name and value are not reapplied.
        /// </summary>
        public static DatabaseAdditionalProperty GetFor(Database db, AdditionalPropertySettings additionalPropertySettings)
        {
            string mk = DatabaseAdditionalProperty.GetMonikerFor(db, additionalPropertySettings.SID);
            DatabaseAdditionalProperty prop = (DatabaseAdditionalProperty)db.Sessioned.DMS.Cache.Request(mk);
            if (prop == null)
            {
                prop =
                    new DatabaseAdditionalProperty(
                        db,
                        additionalPropertySettings.Name,
                        additionalPropertySettings.Value,
                        additionalPropertySettings.SID);
            }

            return prop;
        }

        #endregion

        public Database InternalDatabase { get { return m_Databased.Database; } }
        public Databased Databased { get { return m_Databased; } }
        #region Value
        /// <summary>
        /// Writes go to the one shared object, so every collection holding it sees the change.
        /// </summary>
        public string Value
        {
            get
            {
                return InternalValue;
            }
            set
            {
                InternalValue = value;
            }
        }
        #endregion

        #region Number

        /// <summary>
        /// Returns the SID the property was built with.
        /// </summary>
        public int Number
        {
            get
            {
                return InternalSID;

            }

        }

        #endregion

        #region Name

        public string Name
        {
            get
            {
                return InternalName;
            }
            set
            {
                InternalName = value;
            }
        }

        /// <summary>
        /// Explicit IOSAdditionalProperty members that expose the same fields as read-only
        /// properties.
        /// </summary>
        string IOSAdditionalProperty.Name { get { return InternalName; } }
        string IOSAdditionalProperty.Value { get { return InternalValue; } }

        #endregion
    }
}

/*
 * Represents one additional property of a database: a name, a value and a numeric SID, cached in
 * the DMS cache under a moniker built from the database and the SID. GetFor returns the cached
 * instance for a SID, or constructs one from the settings, and the constructor registers the new
 * instance in the cache before it initializes the name and value. The internal getters assert that
 * the object is initialized, and the setters do not. The NRT interface allows the name and value
 * to be changed, while the IOS interface exposes them read-only.
 */
using System;
using System.Text;

using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Mixins;

using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode
{
    [global::System.Runtime.InteropServices.ComVisible(true)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class DatabaseAdditionalProperty : IManObjectBase, IOSAdditionalProperty, NRTAdditionalProperty
    {
        public DatabaseAdditionalProperty(Database db, String name, String val, int sid)
          : base(s_Type, GetMonikerFor(db, sid))
        {
            m_Databased = new Databased(db);
            // Registration happens in the constructor, so every instance built here can be found
            // later by its moniker.
            m_Databased.DMS.Cache.Add(Monikered, this);

            m_SID = sid;
            Initialize(name, val);
        }

        internal string InternalName
        {
            // Reads fail until Initialize has run, and the constructor always runs it.
            get { AssertInitialized(); return m_Name; }
            set { m_Name = value; }
        }

        internal string InternalValue
        {
            get { AssertInitialized(); return m_Value; }
            set { m_Value = value; }
        }

        internal int InternalSID
        {
            get { AssertInitialized(); return m_SID; }
            set { m_SID = value; }
        }


        public void Initialize(string name, string val)
        {
            m_Name = name;
            m_Value = val;
            SetInitialized();
        }

        //  static methods
        public static string GetMonikerFor(Database db, int sid)
        {
            StringBuilder builder = new StringBuilder();
            // The result ends with a trailing colon; for database moniker "DB1" and SID 7 it is
            // "DB1!DatabaseAdditionalProperty:7:".
            builder.AppendFormat("{0}!DatabaseAdditionalProperty:{1}:", db.Moniker, sid);
            return builder.ToString();
        }

        public static DatabaseAdditionalProperty GetFor(Database db, AdditionalPropertySettings additionalPropertySettings)
        {
            String monikerFor = GetMonikerFor(db, additionalPropertySettings.SID);
            // The lookup is keyed by SID only. A cached hit keeps its stored name and value even
            // when the settings now carry different ones.
            DatabaseAdditionalProperty cachedDatabaseProperty = (DatabaseAdditionalProperty)db.Sessioned.DMS.Cache.Request(monikerFor);
            if (null == cachedDatabaseProperty)
            {
                cachedDatabaseProperty = new DatabaseAdditionalProperty(db, additionalPropertySettings.Name, additionalPropertySettings.Value, additionalPropertySettings.SID);
            }
            return cachedDatabaseProperty;
        }

        //  Internal Methods
        public Database InternalDatabase
        {
            get { return m_Databased.Database; }
        }

        //  Public Properties
        public Mixins.Databased Databased
        {
            get { return m_Databased; }
        }

        //  NRTAdditionalProperty interface
        public string Value
        {
            get { return this.InternalValue; }
            // Because instances are shared through the cache, a change made here is seen by every
            // holder of this SID's instance.
            set { this.InternalValue = value;  }
        }

        public int Number
        {
            // Number exposes the SID, which is read-only through this interface.
            get { return this.InternalSID; }
        }

        public string Name
        {
            get { return this.InternalName; }
            set { this.InternalName = value;  }
        }

        string IOSAdditionalProperty.Name
        {
            get { return this.InternalName; }
        }

        string IOSAdditionalProperty.Value
        {
            get { return this.InternalValue; }
        }

        static DatabaseAdditionalProperty()
        {
            // s_Type is set here and passed to the base constructor of every instance.
            s_Type = new IManObjectTypeClass(imObjectType.DatabaseAdditionalProperty);

        }

    }//  class DatabaseAdditionalProperty

}//  namespace Com.Jaldenex.MobileMode

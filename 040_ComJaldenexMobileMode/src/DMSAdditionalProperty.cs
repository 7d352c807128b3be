/*
 * Holds one additional property for a DMS, made of a name, a value and a SID, and shares it
 * through the DMS cache. GetFor builds a moniker from the DMS moniker and the SID and returns the
 * cached object if there is one. Otherwise it constructs a new object, which registers itself in
 * the cache and marks itself initialized. The internal getters assert initialization, but the
 * setters do not.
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
    public partial class DMSAdditionalProperty : IManObjectBase,
    IOSAdditionalProperty,INRTAdditionalProperty
    {
        #region ctor

        /// <summary>
        /// Runs once, before first use, and gives every instance the additional-field object type.
        /// </summary>
        static DMSAdditionalProperty()
        {
            // Object Type
            s_Type =
                new IManObjectTypeClass(imObjectType.imPreferences_AdditionalField);
        }

        /// <summary>
        /// Registering in the cache inside the constructor is what lets a later GetFor with the
        /// same SID return this object instead of building another.
        /// </summary>
        public DMSAdditionalProperty(DMS dms, string name, string val, int sid  )
            : base(DMSAdditionalProperty.s_Type,
                    DMSAdditionalProperty.GetMonikerFor(dms,sid))
        {
            m_DMSed = new DMSed(dms);
            m_DMSed.DMS.Cache.Add(this.Monikered, this);

            // The SID is used for the moniker and stored in m_SID, so Number returns the sid
            // passed in.
            m_SID = sid;
            // Sets the name and value and marks the object initialized, after which the assertions
            // in the getters pass.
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
        /// Only the DMS moniker and the SID form the key: DMS moniker D with sid 7 gives
        /// D!DMSAdditionalProperty:7:. The name and value play no part in identity.
        /// </summary>
        public static string GetMonikerFor(DMS dms, int sid)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!DMSAdditionalProperty:{1}:",dms.Moniker,sid);
            return sb.ToString();

        }
        #endregion

        #region GetFor
        /// <summary>
        /// On a cache hit the name and value from the settings are not applied; the object keeps
        /// whatever it already holds.
        /// </summary>
        public static DMSAdditionalProperty GetFor(DMS dms,AdditionalPropertySettings additionalPropertySettings)
        {
            string mk = DMSAdditionalProperty.GetMonikerFor(dms,additionalPropertySettings.SID);
            DMSAdditionalProperty prop = (DMSAdditionalProperty)dms.Cache.Request(mk);
            if (prop == null)
            {
                prop =
                    new DMSAdditionalProperty(
                        dms,
                        additionalPropertySettings.Name,
                        additionalPropertySettings.Value,
                        additionalPropertySettings.SID);
            }

            return prop;
        }

        #endregion

        public DMS InternalDMS { get { return m_DMSed.DMS; } }
        public DMSed DMSed { get { return m_DMSed; } }
        #region Value
        /// <summary>
        /// Setting Value changes the single cached object, so every collection holding that object
        /// sees the new value.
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
        /// Returns m_SID, which the constructor assigns from the sid passed in.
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
        /// Read-only views of the same fields for IOSAdditionalProperty callers.
        /// </summary>
        string IOSAdditionalProperty.Name { get { return InternalName; } }
        string IOSAdditionalProperty.Value { get { return InternalValue; } }

        #endregion
    }
}

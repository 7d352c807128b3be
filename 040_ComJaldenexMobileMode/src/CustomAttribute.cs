/*
 * Caches custom attribute values as COM-visible objects keyed by database, custom field and
 * attribute string. GetFor builds the moniker and returns the cached object if there is one.
 * Otherwise it constructs a new object, which registers itself in the DMS cache and is initialized
 * at once. Only the name is stored.
 */
using System;
using System.Text;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Mixins;

namespace Com.Jaldenex.MobileMode
{
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMember("Name")]
    public partial class CustomAttribute : 
        IManObjectBase, 
        INRTCustomAttribute,
        IManCustomAttribute, 
        IManObject,
        Com.Jaldenex.MobileMode.Interfaces.IOSCustomAttribute,
        Com.Jaldenex.WorkSite.weldaVo.NRTCustomAttribute
    {
        static CustomAttribute()
        {
            s_Type = new IManObjectTypeClass(Com.Jaldenex.WorkSite.weldaVo.imObjectType.imCustomAttribute);
        }



        /// <summary>
        /// Subtracts 25 from the profile attribute ID's number and adds 7. For example, an ID with
        /// value 25 gives 7, value 26 gives 8, and value 30 gives 12.
        /// </summary>
        private static int AttributeIDToTableNumber(imProfileAttributeID attrid)
        {
            return (7 + ((int)attrid - 25));
        }

        /// <summary>
        /// For example, database moniker "D", a field ID with value 27 and the attribute "ABC" give
        /// "D!CustomAttribute:9:ABC:". The same string under a different field yields a different
        /// key.
        /// </summary>
        public static string GetMonikerFor(Database db, imProfileAttributeID fieldnum, string attrid)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0}!CustomAttribute:{1}:{2}:", db.Moniker, (AttributeIDToTableNumber(fieldnum)).ToString(), attrid);

            return builder.ToString();
        }

        /// <summary>
        /// Returns the cached object, or a new one that registers itself, so repeated lookups with
        /// the same field and string return one shared instance.
        /// </summary>
        public static CustomAttribute GetFor(Database db, imProfileAttributeID fieldnum, string attrid)
        {
            string moniker = GetMonikerFor(db, fieldnum, attrid);
            var cust = (CustomAttribute)db.Sessioned.DMS.Cache.Request(moniker);

            if (cust == null)
            {
                cust = new CustomAttribute(db, fieldnum, attrid);
            }

            return cust;
        }

        private CustomAttribute(Database database, imProfileAttributeID attrid, string attr) :
            base(CustomAttribute.s_Type, GetMonikerFor(database, attrid, attr))
        {
            this.m_Databased = new Com.Jaldenex.MobileMode.Mixins.Databased(database);
            this.m_Name = attr;

            // Registered under the Monikered moniker, and placed in the cache before
            // SetInitialized, as the other cached types are.
            this.m_Databased.DMS.Cache.Add(this.Monikered.Moniker, this);

            SetInitialized();
        }

        public string Description
        {
             get { throw new NotImplementedException(); }
        }

        public bool Enabled
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// This path returns the name as an object without calling AssertInitialized, while the
        /// other Name members check initialization first.
        /// </summary>
        object INRTCustomAttribute.Name
        {
            get { return (this.m_Name); }
        }

        public NRTCustomAttributes GetChildList(string SearchCriteria, SearchAttributeType searchType, bool SearchAtBegin, ref object oflow)
        {
            throw(new NotImplementedException());
        }

        public NRTCustomAttribute Parent
        {
            get { throw(new NotImplementedException()); }
        }

        public AttributeID Type
        {
            get { throw(new NotImplementedException()); }
        }

        public IManCustomAttributes GetChildList(string SearchCriteria, imSearchAttributeType searchType, imSearchEnabledDisabled EnabledOrDisabled, bool SearchAtBegin)
        {
            throw(new NotImplementedException());
        }

        string IManCustomAttribute.Name
        {
            get
            {
                AssertInitialized();
                return (this.m_Name);
            }
        }

        IManCustomAttribute IManCustomAttribute.Parent
        {
            get { throw(new NotImplementedException()); }
        }

        imProfileAttributeID IManCustomAttribute.Type
        {
            get { throw(new NotImplementedException()); }
        }
        public string Name
        {
            get
            {
                AssertInitialized();
                return (this.m_Name);
            }
        }
    }
}

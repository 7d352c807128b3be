/*
 * Holds the settings of one document type, namely extensions, auto-detect text, description,
 * indexable flag and alias, taken from a doctype row of the offline store. GetFor looks the type
 * up in the session DMS cache by a moniker built from the alias. On a miss, one constructor copies
 * a given row through SetTo and the other fetches the row by database name and alias through
 * Populate. Launch methods are not stored; each access looks them up again through LaunchMethods.
 */
namespace Com.Jaldenex.MobileMode
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using Com.Jaldenex.WorkSite.weldaVo;
    using Com.Jaldenex.MobileMode.Mixins;
    using Com.Jaldenex.MobileMode.Db;
    using Com.Jaldenex.MobileMode.OffSite;

    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch), DefaultMember("Name"), Serializable]
    public partial class DocumentType : IManObjectBase, INRTDocumentType, IManDocumentType, IManObject, NRTDocumentType
    {
        private string m_AppExtension;
        /// <summary>
        /// Kept as the raw text from the row; the AutoDetect property turns it into a bool through
        /// Statics.BoolishStringToBool.
        /// </summary>
        private string m_AutoDetect;
        private string m_Description;
        private string m_DMSExtension;
        /// <summary>
        /// True only when the row's INDEXABLE text compares equal to Y.
        /// </summary>
        private bool m_Indexable;
        private string m_TAlias;
        static IManObjectTypeClass s_Type;

        static DocumentType()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imOBJECT_TYPE_DOCTYPE);
        }

        /// <summary>
        /// Adds itself to the cache before Populate loads the row; if no row is found, every field
        /// except the alias keeps its default and SetInitialized is not called.
        /// </summary>
        private DocumentType(Database db, string DocTypeString)
            : base(s_Type, GetMonikerFor(db, DocTypeString))
        {
            m_Databased = new Databased(db);
            m_TAlias = DocTypeString;
            m_Databased.DMS.Cache.Add(Moniker, this);
            this.Populate();
        }

        /// <summary>
        /// Takes the alias from the row, adds itself to the cache, then copies every field through
        /// SetTo.
        /// </summary>
        private DocumentType(Database db, Com.Jaldenex.MobileMode.Db.DORVIZO_DOCTYPES offsiteDocType)
            : base(s_Type, GetMonikerFor(db, offsiteDocType.T_ALIAS))
        {
            m_Databased = new Databased(db);
            m_TAlias = offsiteDocType.T_ALIAS;
            m_Databased.DMS.Cache.Add(Moniker, this);
            this.SetTo(offsiteDocType);
        }

        #region Non NRT state

        public static string GetMonikerFor(Database db, string DocumentTypeString)
        {
            StringBuilder builder = new StringBuilder();
            // Example: database moniker M and alias WORD give "M!DocumentType:WORD:", the key both
            // GetFor overloads use.
            builder.AppendFormat("{0}!DocumentType:{1}:", db.Moniker, DocumentTypeString);
            return builder.ToString();
        }

        public static DocumentType GetFor(Database db, string DocumentTypeString)
        {
            string monikerFor = GetMonikerFor(db, DocumentTypeString);
            DocumentType MyObject = (DocumentType)db.Sessioned.DMS.Cache.Request(monikerFor);
            if (MyObject == null)
            {
                MyObject = new DocumentType(db, DocumentTypeString);
            }
            return MyObject;
        }

        /// <summary>
        /// Same cache lookup as the alias overload, but on a miss the new instance copies the given
        /// row instead of querying for it.
        /// </summary>
        public static DocumentType GetFor(Database db, Com.Jaldenex.MobileMode.Db.DORVIZO_DOCTYPES offsiteDocType)
        {
            string monikerFor = GetMonikerFor(db, offsiteDocType.T_ALIAS);
            DocumentType MyObject = (DocumentType)db.Sessioned.DMS.Cache.Request(monikerFor);
            if (MyObject == null)
            {
                MyObject = new DocumentType(db, offsiteDocType);
            }
            return MyObject;
        }

        /// <summary>
        /// Overwrites every field, the alias included, and only then marks the object initialized;
        /// being public, it can be called again on a cached instance.
        /// </summary>
        public void SetTo(Com.Jaldenex.MobileMode.Db.DORVIZO_DOCTYPES offsiteDocType)
        {
            m_AppExtension = offsiteDocType.APPEXTENSION;
            m_DMSExtension = offsiteDocType.DMSEXTENSION;
            m_AutoDetect = offsiteDocType.AUTODETECT;
            m_TAlias = offsiteDocType.T_ALIAS;
            m_Description = offsiteDocType.TYPEDESCRIPT;
            // String.CompareTo is a case-sensitive comparison, so Y gives true while y or N give
            // false, and a null INDEXABLE throws NullReferenceException.
            m_Indexable = (offsiteDocType.INDEXABLE.CompareTo("Y") == 0);
            SetInitialized();
        }

        private void Populate()
        {
            // The database name is upper-cased before the lookup, and the stored alias selects the
            // row; a null result leaves the object unchanged.
            Com.Jaldenex.MobileMode.Db.DORVIZO_DOCTYPES offsiteDocType = m_Databased.DMS.getDocType(m_Databased.Database.Name.ToUpper(), m_TAlias);
            if (offsiteDocType != null) SetTo(offsiteDocType);
        }

        public bool InternalIndexable
        {
            get { return m_Indexable; }
        }

        public string InternalAppExtension
        {
            get { return m_AppExtension; }
        }

        public string InternalAutoDetect
        {
            get { return m_AutoDetect; }
        }

        public string InternalDescription
        {
            get { return m_Description; }
        }

        public string InternalDMSExtension
        {
            get { return m_DMSExtension; }
        }

        public string InternalTypeAlias
        {
            get { return m_TAlias; }
        }

        internal LaunchMethod InternalOpenMethod
        {
            get
            {
                // Recomputed on each access: the launch-method list for the database is fetched
                // with the flag true, and the entry whose moniker is built from this type's alias
                // is returned.
                return LaunchMethods.GetFor(m_Databased.Database, true).InternalItemByID(LaunchMethod.GetMonikerFor(m_Databased.Database, InternalTypeAlias));
            }
        }

        internal LaunchMethod InternalViewMethod
        {
            get
            {
                // The view method is the same lookup as the open method, so both return the same
                // entry.
                return this.InternalOpenMethod;
            }
        }

        internal LaunchMethods InternalOtherApplications
        {
            get
            {
                // Also fetched on each access, with the flag false.
                return LaunchMethods.GetFor(m_Databased.Database, false);
            }
        }


        #endregion

        public String ApplicationExtension
        {
            get { return this.InternalAppExtension; }
        }

        /// <summary>
        /// Converts the raw auto-detect text on each read.
        /// </summary>
        public Boolean AutoDetect
        {
            get { return Statics.BoolishStringToBool(this.InternalAutoDetect); }
        }

        public String DMSExtension
        {
            get { return this.InternalDMSExtension; }
        }

        public String Description
        {
            get { return this.InternalDescription; }
        }

        public Boolean Indexable
        {
            get { return this.InternalIndexable; }
        }

        /// <summary>
        /// Name returns the alias, the same value used in the moniker.
        /// </summary>
        public String Name
        {
            get { return this.InternalTypeAlias; }
        }

        public NRTLaunchMethod Openmethod
        {
            get { return this.InternalOpenMethod; }
        }

        public NRTLaunchMethods OtherApplications
        {
            get { return this.InternalOtherApplications; }
        }

        public NRTLaunchMethod Viewmethod
        {
            get { return this.InternalViewMethod; }
        }
        /// <summary>
        /// The IManDocumentType views return the same launch-method lookups as the NRT properties
        /// above.
        /// </summary>
        IManLaunchMethod IManDocumentType.Openmethod
        {
            get { return this.InternalOpenMethod; }
        }

        IManLaunchMethods IManDocumentType.OtherApplications
        {
            get { return this.InternalOtherApplications; }
        }

        IManLaunchMethod IManDocumentType.Viewmethod
        {
            get { return this.InternalViewMethod; }
        }

    }
}

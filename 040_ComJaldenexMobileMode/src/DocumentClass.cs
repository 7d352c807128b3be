/*
 * Provides one document-class object per database and class name, found in the session DMS cache
 * under a moniker built from the database moniker and the class name. GetFor builds the moniker,
 * asks the cache for it, and constructs a new instance only on a miss. The private constructor
 * wraps the database, adds itself to the cache under its moniker, stores the name and then marks
 * itself initialized.
 */
namespace Com.Jaldenex.MobileMode
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using Com.Jaldenex.WorkSite.weldaVo;
    using Com.Jaldenex.MobileMode.Mixins;

    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch), DefaultMember("Name"), Serializable]
    public partial class DocumentClass : IManObjectBase, INRTDocumentClass, IManDocumentClass, IManObject, NRTDocumentClass
    {
        private string m_Name;
        static IManObjectTypeClass s_Type;

        static DocumentClass()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imOBJECT_TYPE_DOCCLASS);
        }

        /// <summary>
        /// Adds itself to the cache under the moniker computed in the base call before anything
        /// else is set, and SetInitialized runs only after the name has been stored.
        /// </summary>
        private DocumentClass(Database database, string DocClass)
            : base(s_Type, GetMonikerFor(database, DocClass))
        {
            m_Databased = new Databased(database);
            m_Databased.DMS.Cache.Add(Moniker, this);
            m_Name = DocClass;
            SetInitialized();
        }

        public static string GetMonikerFor(Database db, string DocClass)
        {
            StringBuilder builder = new StringBuilder();
            // Example: database moniker M and class MEMO give "M!DocumentClass:MEMO:"; the
            // trailing colon is part of the key, so lookups must build the key through this
            // method.
            builder.AppendFormat("{0}!DocumentClass:{1}:", db.Moniker, DocClass);
            return builder.ToString();
        }

        public static DocumentClass GetFor(Database db, string DocClass)
        {
            string monikerFor = GetMonikerFor(db, DocClass);
            // A miss returns null, which leads to construction below; a cached object of another
            // type would make the explicit cast throw.
            DocumentClass MyObject = (DocumentClass) db.Sessioned.DMS.Cache.Request(monikerFor);
            if (MyObject == null)
            {
                MyObject = new DocumentClass(db, DocClass);
            }
            return MyObject;
        }

        public string Name
        {
            get { return m_Name; }
        }
    }
}

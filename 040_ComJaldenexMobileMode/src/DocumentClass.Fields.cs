using System;
using System.Linq;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode
{
    // IManDocumentClass members the shown half lacks, read from the class's DORVIZO_DOCCLASSES row in the local
    // database (offline classes are read-only; the offline store holds no sub-class list).
    public partial class DocumentClass
    {
        Db.DORVIZO_DOCCLASSES InternalRow
        {
            get
            {
                string name = m_Name;
                return DBManager.GetData(m_Databased.Database.Name,
                    db => db.DORVIZO_DOCCLASSES.Where(c => c.C_ALIAS == name)).FirstOrDefault();
            }
        }

        public string Description
        {
            get
            {
                AssertInitialized();
                Db.DORVIZO_DOCCLASSES row = InternalRow;
                return row == null ? "" : row.CLASSDESCRIPT;
            }
        }

        public bool SubClassRequired
        {
            get
            {
                AssertInitialized();
                Db.DORVIZO_DOCCLASSES row = InternalRow;
                return row != null && row.SUBCLASS_REQD == "Y";
            }
        }

        public imSecurityType DefaultSecurity
        {
            get
            {
                AssertInitialized();
                throw new NotImplementedException();
            }
        }

        public IManDocumentClasses GetSubClasses(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin)
        {
            AssertInitialized();
            throw new NotImplementedException();
        }
    }
}

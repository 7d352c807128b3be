// Stand-in for the DMS server's objects: members of the DMS type library that part 040 implements as well
// (the interfaces declare them for it); where the stand-in keeps no such data it says so.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    public partial class ManDMSClass
    {
        readonly List<StoreProp> m_Config = new List<StoreProp>();
        public IManAdditionalProperties ConfigurationData { get { return new AdditionalPropertiesImpl(m_Config, null); } }
    }

    public partial class SessionImpl
    {
        public IManDatabases WebDatabases { get { throw new NotSupportedException("Web databases are not provided by the DMS stand-in."); } }
    }

    public partial class DatabaseImpl
    {
        /// <summary>The documents the session's user worked on in this database, most recent first.</summary>
        public IManContents Worklist
        {
            get
            {
                string user = m_Session.UserID;
                return new ContentsImpl(Store.Load().Docs
                    .Where(x => x.History.Any(h => string.Equals(h.User, user, StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(x => x.History.Where(h => string.Equals(h.User, user, StringComparison.OrdinalIgnoreCase)).Max(h => h.When))
                    .Select(x => (IManContent)new DocumentImpl(this, x)).ToList());
            }
        }
        public IManFolder Root { get { throw new NotSupportedException("A root folder is not provided by the DMS stand-in."); } }
        public IManForms Forms { get { throw new NotSupportedException("Forms are not provided by the DMS stand-in."); } }
        public IManLaunchMethods PrimaryApplications { get { throw new NotSupportedException("Applications are not provided by the DMS stand-in."); } }
        public IManLaunchMethods NonPrimaryApplications { get { throw new NotSupportedException("Applications are not provided by the DMS stand-in."); } }
        public IManRoles Roles { get { throw new NotSupportedException("Roles are not provided by the DMS stand-in."); } }
        public IManRuleEventTypes RuleEventTypes { get { throw new NotSupportedException("Rule events are not provided by the DMS stand-in."); } }
    }

    public partial class DocumentImpl
    {
        public IManUser Operator
        {
            get { return UserAttr(imProfileAttributeID.imProfileOperator); }
            set { SetAttributeByID(imProfileAttributeID.imProfileOperator, value); }
        }

        /// <summary>Every stored version of this document, oldest first.</summary>
        public IManContents Versions
        {
            get
            {
                if (m_Rec == null) return new ContentsImpl(new IManContent[0]);
                return new ContentsImpl(m_Db.Store.Load().Docs.Where(d => d.Number == m_Rec.Number).OrderBy(d => d.Version).Select(d => (IManContent)new DocumentImpl(m_Db, d)).ToList());
            }
        }

        public IManCustomAttributes CustomAttributes { get { throw new NotSupportedException("Custom attribute lists of a document are not provided by the DMS stand-in."); } }
        public IManRelatedDocuments RelatedDocuments { get { throw new NotSupportedException("Related documents are not provided by the DMS stand-in."); } }
        /// <summary>The stand-in server defines no rules: the list is empty.</summary>
        public IManRules Rules { get { return new RulesImpl(); } }
    }

    public partial class DocumentTypeImpl
    {
        public IManLaunchMethod Openmethod { get { throw new NotSupportedException("Launch methods are not provided by the DMS stand-in."); } }
        public IManLaunchMethod Viewmethod { get { throw new NotSupportedException("Launch methods are not provided by the DMS stand-in."); } }
        public IManLaunchMethods OtherApplications { get { throw new NotSupportedException("Launch methods are not provided by the DMS stand-in."); } }
    }


    public partial class UserImpl
    {
        public IManDatabase PreferredDatabase { get { return m_Db; } }
        public imNOS NOS { get { return default(imNOS); } }
        public IManSecurityTemplates SecurityTemplates { get { throw new NotSupportedException("Security templates are not provided by the DMS stand-in."); } }
    }
}

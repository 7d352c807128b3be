using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Mixins;

// The constructors the shown halves call (GetFor / new X(...)) but do not hold. Each builds the object under the
// moniker its GetFor computed, joins it to its DMS / session / database, registers it in the DMS cache (so GetFor finds
// it next time) and marks it initialized; where the shown half has a filler (Populate, InternalPopulate) it runs it.
namespace Com.Jaldenex.MobileMode
{
    public partial class IManObjectBase
    {
        /// <summary>An object without a moniker (search parameters, string lists, search results).</summary>
        internal IManObjectBase(IManObjectTypeClass t) : this(t, null, null)
        {
        }
    }

    public partial class Profile
    {
        private Profile(Document doc) : base(s_Type, GetMonikerFor(doc))
        {
            m_Databased = new Databased(doc.Databased.Database);
            m_Databased.DMS.Cache.Add(Moniker, this);
            SetInitialized();
        }

        private Profile(WorkspaceCoclass workspace) : base(s_Type, GetMonikerFor(workspace))
        {
            m_Databased = new Databased(workspace.Databased.Database);
            m_Databased.DMS.Cache.Add(Moniker, this);
            SetInitialized();
        }
    }

    public partial class Users
    {
        private Users(Database db, string mk) : base(s_Type, mk)
        {
            db.Sessioned.DMS.Cache.Add(mk, this);
            SetInitialized();
        }
    }

    public partial class UserPreferences
    {
        private UserPreferences(WorkArea wa, string mk) : base(s_Type, mk)
        {
            m_Sessioned = new Sessioned(wa.InternalSession);
            m_Sessioned.DMS.Cache.Add(mk, this);
            Populate(wa, true);
            SetInitialized();
        }
    }

    public partial class SearchParameters
    {
        internal SearchParameters(DMS dms) : base(s_Type)
        {
            m_DMSed = new DMSed(dms);
            SetInitialized();
        }
    }

    public partial class FolderSearchParameters
    {
        internal FolderSearchParameters(DMS dms) : base(s_Type)
        {
            m_DMSed = new DMSed(dms);
            SetInitialized();
        }
    }

    public partial class Strings
    {
        public Strings() : base(s_Type)
        {
            SetInitialized();
        }
    }

    public partial class DocumentTypes
    {
        private DocumentTypes(Database db) : base(s_Type, GetMonikerFor(db))
        {
            m_Databased = new Databased(db);
            m_Databased.DMS.Cache.Add(Moniker, this);
            SetInitialized();
            InternalPopulate();
        }

        /// <summary>A search result: not cached (GetForSearch builds a new one for each search).</summary>
        private DocumentTypes(Database db, string SearchCriteria, Com.Jaldenex.WorkSite.weldaVo.imSearchAttributeType searchType)
            : base(s_Type)
        {
            m_Databased = new Databased(db);
            SetInitialized();
            InternalPopulate(SearchCriteria, searchType);
        }
    }

    public partial class Form
    {
        private Form(Database db, int formid) : base(s_Types, GetMonikerFor(db, formid))
        {
            m_Databased = new Databased(db);
            m_FormID = formid;
            m_Databased.DMS.Cache.Add(Moniker, this);
            SetInitialized();
        }
    }

    public partial class Forms
    {
        private Forms(Database db) : base(s_Type, GetMonikerFor(db))
        {
            m_Databased = new Databased(db);
            m_Databased.DMS.Cache.Add(Moniker, this);
            SetInitialized();
            Populate();
        }
    }

    public partial class Control
    {
        private Control(Database db, int FormID, int ControlID) : base(s_Type, GetMonikerFor(db, FormID, ControlID))
        {
            m_FormID = FormID;
            m_ControlID = ControlID;
            db.Sessioned.DMS.Cache.Add(Moniker, this);
        }
    }

    public partial class Controls
    {
        private Controls(Database db, int FormID) : base(s_Type, GetMonikerFor(db, FormID))
        {
            m_Databased = new Databased(db);
            m_FormID = FormID;
            m_Databased.DMS.Cache.Add(Moniker, this);
        }
    }

    public partial class LaunchMethod
    {
        private LaunchMethod(Database db, string alias, string mk) : base(s_Type, mk)
        {
            m_Name = alias;
            db.Sessioned.DMS.Cache.Add(mk, this);
            SetInitialized();
        }

        private LaunchMethod(Database db, string alias, string desc, string mk) : base(s_Type, mk)
        {
            m_Name = alias;
            m_Description = desc;
            db.Sessioned.DMS.Cache.Add(mk, this);
            SetInitialized();
        }

        /// <summary>A method defined on this machine only.</summary>
        private LaunchMethod(Database db, string mk) : base(s_Type, mk)
        {
            m_bLocalMethod = true;
            db.Sessioned.DMS.Cache.Add(mk, this);
            SetInitialized();
        }
    }

    public partial class LaunchMethods
    {
        private LaunchMethods(Database db, bool bPrimaryMethods, string mk) : base(s_Type, mk)
        {
            m_Databased = new Databased(db);
            m_bPrimaryMethods = bPrimaryMethods;
            m_Databased.DMS.Cache.Add(mk, this);
            SetInitialized();
        }
    }

    public partial class DMSAdditionalProperties
    {
        private DMSAdditionalProperties(DMS dms) : base(s_Type, GetMonikerFor(dms))
        {
            m_DMSed = new DMSed(dms);
            dms.Cache.Add(Moniker, this);
            SetInitialized();
        }
    }

    public partial class DatabaseAdditionalProperties
    {
        private DatabaseAdditionalProperties(Database db) : base(s_Type, GetMonikerFor(db))
        {
            m_Databased = new Databased(db);
            m_Databased.DMS.Cache.Add(Moniker, this);
            SetInitialized();
        }
    }

    public partial class SessionAdditionalProperties
    {
        private SessionAdditionalProperties(Session session) : base(s_Type, GetMonikerFor(session))
        {
            m_Sessioned = new Sessioned(session);
            session.InternalDMS.Cache.Add(Moniker, this);
            SetInitialized();
        }
    }

    public partial class FolderAdditionalProperties
    {
        private FolderAdditionalProperties(OSFolder folder) : base(s_Type, GetMonikerFor(folder))
        {
            m_Folder = folder;
            m_Databased = new Databased(folder.InternalDatabase);
            m_Databased.DMS.Cache.Add(Moniker, this);
            SetInitialized();
        }
    }

    public partial class FolderAdditionalProperty
    {
        private FolderAdditionalProperty(OSFolder f, DORVIZO_PROJECT_NVPS nvp) : base(s_Type, GetMonikerFor(f, nvp.SID))
        {
            m_Databased = new Databased(f.InternalDatabase);
            m_Databased.DMS.Cache.Add(Moniker, this);
            SetTo(nvp);
            SetInitialized();
        }
    }

    public partial class FoldersForDocument
    {
        private FoldersForDocument(Database db, int docnum, int ver) : base(s_Type, GetMonikerFor(db, docnum, ver))
        {
            m_Databased = new Databased(db);
            m_Elements = new System.Collections.ArrayList();
            m_Databased.DMS.Cache.Add(Moniker, this);
        }
    }
}

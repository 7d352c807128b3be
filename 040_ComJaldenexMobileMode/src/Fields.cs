using System;
using System.Collections;
using System.Collections.Generic;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Ops;
using Com.Jaldenex.WorkSite.weldaVo;
using log4net;

// The other halves of the partial classes: the fields the shown halves read and write, the static object types
// the static constructors set, and the few constructors the shown halves call but do not hold.
namespace Com.Jaldenex.MobileMode.Mixins
{
    public partial class DMSed { DMS m_DMS; }
    public partial class Sessioned { Session m_Session; }
    public partial class Databased { Database m_Database; }
}

namespace Com.Jaldenex.MobileMode
{
    public partial class Database
    {
        static readonly IManObjectTypeClass s_Type;
        static readonly GetObjectByIDHelper[] s_OIDHelpers;

        string m_Name;
        Sessioned m_Session;
        Forms m_Forms;
        bool m_FormsSet;
        AttributeDefinitions m_AttributeDefinitions;
        FavoritesFolder m_FavoritesFolder;
        SubscriptionFolder m_SubscriptionFolder;
    }

    public partial class Databases
    {
        static readonly IManObjectTypeClass s_Types;
        Sessioned m_Session;
        ArrayList m_Databases;
        Hashtable m_DatabasesHash;
    }

    public partial class Document
    {
        FoldersForDocument m_Folders;
        Profile m_Profile;
        bool m_BrandNew;
        DateTime? m_WorkListEntryTime;
    }

    public partial class Profile
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        Hashtable m_Columns = new Hashtable();
        DORVIZO_DOCMASTER m_OffsiteDocument;
        DORVIZO_CHECKOUT m_CheckoutInfo;
        EffectiveAccess m_EffectiveAccess;
        string m_Extension;
        DateTime? m_OriginalCreateDate;
        DateTime? m_OriginalEditDate;
        DateTime? m_OriginalEditProfileDate;
    }

    public abstract partial class OSFolder
    {
        Databased m_Databased;
        FolderOpsBase m_Ops;
        DORVIZO_PROJECTS m_OffsiteProject;
        int m_Type;
        string m_Subtype;
        int m_FolderID;
        int m_ParentFolderID = -1;
        bool m_Root;
        bool m_RootLevel;
        bool m_Hidden;
        bool m_InheritSecurity;
        internal bool m_IsSearch;
        bool m_Offline = true;
        string m_View;
        string m_Name;
        string m_Description;
        string m_EmailPrefix;
        string m_Path;
        string m_UserProperty1;
        string m_UserProperty2;
        string m_UserProperty3;
        User m_Owner;
        EffectiveAccess m_EffectiveAccess;
        string m_TargetDb;
        string m_TargetType;
        string m_TargetSubType;
        int m_TargetFolderID;
        OSFolder m_parent;
        FoldersBase m_Subfolders;
        object m_AdditionalProperties;

        /// <summary>
        /// Common part of every folder kind: the folder joins its database and the DMS cache under its moniker; the
        /// kinds fill it from its DORVIZO_PROJECTS row (SetTo) and mark it initialized.
        /// </summary>
        internal OSFolder(IManObjectTypeClass Type, Database db, bool IsRoot, string mk, int fid, FolderOpsBase ops)
            : base(Type, mk, s_OIDHelpers)
        {
            m_Databased = new Databased(db);
            m_Root = IsRoot;
            m_FolderID = fid;
            m_Ops = ops;
            ops.SetFolder(this);
            m_Databased.DMS.Cache.Add(mk, this);
        }
    }

    public partial class ContentsBase
    {
        static readonly IManObjectTypeClass s_Type;
    }

    public partial class Date
    {
        static readonly IManObjectTypeClass s_Type;
        DMSed m_DMS;
        bool m_IsSet;
        DateTime m_Value;
    }

    public partial class RelativeDate
    {
        static readonly IManObjectTypeClass s_Type;
        DMSed m_DMS;
        bool m_IsSet;
        int m_Value;
    }

    public partial class DateRange
    {
        static readonly IManObjectTypeClass s_Types;
        DMSed m_DMS;
        imDateRangeType m_DateRangeType;
        Date m_AbsoluteStartDate;
        Date m_AbsoluteEndDate;
        RelativeDate m_RelativeStartDate;
        RelativeDate m_RelativeEndDate;
        imGranularity m_RelativeGranularity;
    }

    public partial class SearchParameter
    {
        static readonly IManObjectTypeClass s_Types;
        DMSed m_DMS;
        imProfileAttributeID m_AttributeID;
        string m_Value;
    }

    public partial class SearchParameters
    {
        static readonly IManObjectTypeClass s_Type;
        DMSed m_DMSed;
        Hashtable m_Hashtable = new Hashtable();
        ArrayList m_ArrayList = new ArrayList();
        imSearchEmail m_SearchEmail;
    }

    public partial class FolderSearchParameter
    {
        static readonly IManObjectTypeClass s_Types;
        Com.Jaldenex.MobileMode.Mixins.DMSed m_DMS;
        imFolderAttributeID m_AttributeID;
        string m_Value;
    }

    public partial class FolderSearchParameters
    {
        static readonly IManObjectTypeClass s_Type;
        DMSed m_DMSed;
        Hashtable m_AttrToFSPLookup = new Hashtable();
        ArrayList m_FSPs = new ArrayList();
    }

    public partial class Strings
    {
        static readonly IManObjectTypeClass s_Type;
        ArrayList m_Values = new ArrayList();
    }

    public partial class User
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        string m_Name;
    }

    public partial class Users
    {
        static readonly IManObjectTypeClass s_Type;
        ArrayList m_Users = new ArrayList();
        Hashtable m_UsersByUserID = new Hashtable();
    }

    public partial class CustomAttribute
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        string m_Name;
    }

    public partial class AttributeDefinition
    {
        static readonly IManObjectTypeClass s_Types;
        Databased m_Databased;
        imProfileAttributeID m_AttrID;
        imAttributeType m_AttrType;
        string m_Caption;
        string m_FieldName;
        int m_Size;
    }

    public partial class AttributeDefinitions
    {
        static readonly IManObjectTypeClass s_Types;
        Databased m_Databased;
        Hashtable m_HashTable;
        AttributeDefinition[] m_AttrDefs;
    }

    public partial class Form
    {
        static readonly IManObjectTypeClass s_Types;
        Databased m_Databased;
        string m_Caption;
        Controls m_Controls;
        int m_FormID;
        imFormType m_FormType;
        int m_Height;
        int m_Width;
        int m_X;
        int m_Y;
    }

    public partial class Forms
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        Hashtable m_Forms = new Hashtable();
        Form[] m_FormsVector;
    }

    public partial class Control
    {
        static readonly IManObjectTypeClass s_Type;
        string m_Caption;
        int m_FormID;
        int m_ControlID;
        imControlType m_ControlType;
        string m_ProgID;
        int m_TabOrder;
        int m_Left;
        int m_Top;
        int m_Right;
        int m_Bottom;
        IManControl m_IManControl;
    }

    public partial class Controls
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        int m_FormID;
        ArrayList m_Controls = new ArrayList();
    }

    public partial class LaunchMethod
    {
        static readonly IManObjectTypeClass s_Type;
        string m_Name;
        string m_Description;
        string m_Path;
        IntMode m_IntMode;
        bool m_UseDDE;
        bool m_bLocalMethod;
        string m_ddeName;
        string m_ddeOpen;
        string m_ddeOpenRead;
        string m_ddePrint1;
        string m_ddePrint2;
        string m_ddeTopic;
    }

    public partial class LaunchMethods
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        ArrayList m_LaunchMethods = new ArrayList();
        Hashtable m_LaunchMethodsByID = new Hashtable();
        bool m_bPopulated;
        bool m_bPrimaryMethods;
    }

    public partial class DocumentTypes
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        ArrayList m_DocumentTypes = new ArrayList();
        Hashtable m_DocumentTypesByName = new Hashtable();
    }

    public partial class DocumentType { Databased m_Databased; }
    public partial class DocumentClass { Databased m_Databased; }

    public partial class FavoritesFolder
    {
        static readonly ILog ms_log = LogManager.GetLogger(typeof(FavoritesFolder));
        static readonly bool ms_bIsDebugEnabled = ms_log.IsDebugEnabled;
        static readonly IManObjectTypeClass s_Type;
    }

    public partial class Documents { static readonly IManObjectTypeClass s_Type; }
    public partial class EmptyContents { static readonly IManObjectTypeClass s_Type; }
    public partial class FavoritesSubfolders { static readonly IManObjectTypeClass s_Type; }

    public partial class DMSAdditionalProperties
    {
        static readonly IManObjectTypeClass s_Type;
        DMSed m_DMSed;
        ArrayList m_AdditionalProperties = new ArrayList();
        Hashtable m_AdditionalPropertiesByName = new Hashtable();
    }

    public partial class DMSAdditionalProperty
    {
        static readonly IManObjectTypeClass s_Type;
        DMSed m_DMSed;
        string m_Name;
        string m_Value;
        int m_SID;
    }

    public partial class DatabaseAdditionalProperties
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        ArrayList m_AdditionalProperties = new ArrayList();
        Hashtable m_AdditionalPropertiesByName = new Hashtable();
    }

    public partial class DatabaseAdditionalProperty
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        string m_Name;
        string m_Value;
        int m_SID;
    }

    public partial class SessionAdditionalProperties
    {
        static readonly IManObjectTypeClass s_Type;
        Sessioned m_Sessioned;
        ArrayList m_AdditionalProperties = new ArrayList();
        Hashtable m_AdditionalPropertiesByName = new Hashtable();
    }

    public partial class SessionAdditionalProperty
    {
        static readonly IManObjectTypeClass s_Type;
        Sessioned m_Sessioned;
        string m_Name;
        string m_Value;
        int m_SID;
    }

    public partial class FolderAdditionalProperties
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        OSFolder m_Folder;
        ArrayList m_AdditionalProperties = new ArrayList();
        Hashtable m_AdditionalPropertiesByName = new Hashtable();
    }

    public partial class FolderAdditionalProperty
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        string m_Name;
        string m_Value;
        int m_SID;
        object m_FolderID;
    }

    public partial class UserPreferences
    {
        static readonly ILog log = LogManager.GetLogger(typeof(UserPreferences));
        static readonly IManObjectTypeClass s_Type;
        Sessioned m_Sessioned;
        Hashtable m_HashTable = new Hashtable();
        string m_WorkAreaCaption;
    }

    public partial class CheckinResult
    {
        static readonly IManObjectTypeClass s_Types;
        Databased m_Databased;
        IManDocument m_Document;
    }

    public partial class ProfileUpdateResult
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
    }

    public partial class RelatedDocuments
    {
        static readonly IManObjectTypeClass s_Type;
        Document m_Document;
    }

    public partial class Versions
    {
        static readonly IManObjectTypeClass s_Type;
        Document m_Document;
    }

    public partial class WorkArea
    {
        static readonly IManObjectTypeClass s_Types;
        static readonly GetObjectByIDHelper[] s_OIDHelpers;
    }

    public partial class WorkAreaCheckedOutListContents { static readonly IManObjectTypeClass s_Type; }
    public partial class WorkAreaModifiedDocuments { static readonly IManObjectTypeClass s_Type; }
    public partial class WorkAreaWorklistContents { static readonly IManObjectTypeClass s_Type; }
    public partial class WorkspaceCoclass { static readonly IManObjectTypeClass s_Type; Profile m_Profile; }
    public partial class WorkspaceSubfolders { static readonly IManObjectTypeClass s_Type; }
    public partial class Workspaces { static readonly IManObjectTypeClass s_Type; }
    public partial class SubscriptionFolder { static readonly IManObjectTypeClass s_Type; }
    public partial class SubscriptionSubfolders { static readonly IManObjectTypeClass s_Type; }
    public partial class ShortcutFolder { static readonly IManObjectTypeClass s_Type; }
    public partial class FoundFolders { static readonly IManObjectTypeClass s_Type; }
    public partial class Tab { static readonly IManObjectTypeClass s_Type; }
}

namespace Com.Jaldenex.MobileMode
{
    public abstract partial class OSFolder
    {
        /// <summary>INRTFolder form of AddDocument (the shown half takes an NRTDocument).</summary>
        public void AddDocument(INRTDocument doc)
        {
            AssertInitialized();
            InternalAddDocument((Document)doc);
        }
    }

    public partial class WorkArea
    {
        /// <summary>
        /// Folder search in the given databases. The offline store searches folders by their folder attributes only;
        /// profile criteria are refused as in Session.SearchWorkspaces.
        /// </summary>
        public IManFolders SearchProfiledFolders(IManStrings Databases, IManProfileSearchParameters ProfileParameters, IManFolderSearchParameters FolderParameters)
        {
            if ((null != ProfileParameters) && !ProfileParameters.Empty)
            {
                throw new NotImplementedException("Only folder search parameters are supported");
            }
            return FoldersBase.GetForSearch(this, Strings.GetFor(Databases), (FolderSearchParameters)FolderParameters);
        }
    }
}

namespace Com.Jaldenex.MobileMode
{
    public partial class DateRange
    {
        static readonly string s_DateFormat;
        static readonly string s_Separator;
    }

    public partial class FoldersForDocument
    {
        static readonly IManObjectTypeClass s_Type;
        Databased m_Databased;
        System.Collections.ArrayList m_Elements;
        Ops.FoldersForDocumentOps m_Ops;

        internal partial class Comparer
        {
            IManObjectSort m_Sorter;
        }
    }
}

namespace Com.Jaldenex.MobileMode
{
    // Interfaces the shown halves implement members of (and hand the objects out as) but do not list.
    public partial class DMS : NRTDMS, NRTDMS3
    {
        INRTUserParameters INRTDMS.CreateUserParameters()
        {
            return (INRTUserParameters)CreateUserParameters();
        }
    }
    public partial class DMSAdditionalProperties : NRTAdditionalProperties { }
    public partial class DMSAdditionalProperty : IManAdditionalProperty, NRTAdditionalProperty { }
    public partial class DatabaseAdditionalProperty : IManAdditionalProperty { }
    public partial class Forms : IManForms { }
    public partial class WorkspaceSubfolders : IManDocumentFolders { }
    public partial class WorkAreaWorklistContents : NRTDocuments { }
    public partial class WorkAreaCheckedOutListContents : NRTDocuments { }
    public partial class RelatedDocuments : NRTDocuments { }
    public partial class FoldersForDocument : IManFolders { }
}

namespace Com.Jaldenex.MobileMode
{
    // A folder's documents are handed out as IManContents / IOSContents (OSFolder.Contents).
    public partial class Documents : IManContents, Interfaces.IOSContents
    {
        Interfaces.IOSContent Interfaces.IOSContents.ItemByIndex(int OneBasedIndex)
        {
            return (Interfaces.IOSContent)InternalItemByIndex(OneBasedIndex);
        }
    }
}

/*
 * Declares the COM-visible interfaces and enums through which .NET and COM clients reach a
 * document-management object model: email filing requests and folder mappings, audit journals and
 * their attachments, database and session extensions, server property collections, single sign-on
 * and agent logins, link-site folders and virtual documents. Every interface carries a fixed GUID
 * and an interface type. Many extend an existing interface with a few members, so a caller casts
 * or queries the same object for the numbered interface to reach what was added. The types hand
 * results to one another: session collections build server property sets that group sessions then
 * expose, history entries yield audit journals, and folders report view types and security
 * policies drawn from the enums here. Only contracts are declared; all behaviour belongs to
 * whatever classes implement them.
 */
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// The GUID is the interface identifier that COM callers pass to QueryInterface, so changing it
    /// turns this into a different interface for existing clients. InterfaceIsIUnknown means
    /// callers bind only through the vtable, so member order fixes the slot layout, and reordering
    /// or inserting members breaks binaries built against it.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("8C3E1842-6A63-424F-96F1-10119400526A")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IEMFilingRequest2 : Com.Jaldenex.WorkSite.weldaVo.IEMFilingRequest, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        /// <summary>
        /// These members sit alongside those inherited from IEMFilingRequest. They are the only
        /// ones reached through this GUID's slots.
        /// </summary>
        string Operator { get; set; }
        int ShareAccess { get; set; }
        string EmailGUID { get; set; }
        string FolderPath { get; set; }
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// This is the folder-mapping counterpart of IEMFilingRequest2 and repeats its Operator,
    /// ShareAccess and FolderPath members. It adds Frequency and a folder GUID in place of the
    /// email GUID.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("DF2C9B7D-1FFC-4FD3-8686-BD02FF78CE00")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IEMFolderMapping2 : Com.Jaldenex.WorkSite.weldaVo.IEMFolderMapping, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        string Operator { get; set; }
        int ShareAccess { get; set; }
        int Frequency { get; set; }
        string FolderGUID { get; set; }
        string FolderPath { get; set; }
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// Audit attachments are addressed here only by an integer audit id plus a local file path.
    /// That is the same id that IManAuditJournal.AuditID and the ref AuditId of
    /// IManHistoryList2.AddWithAttachment carry.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("98DC2CEF-50D6-4161-9FC5-1925FD315366")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManAuditDatabase
    {
        /// <summary>
        /// The file path names the local side of the transfer: the source for an upload and the
        /// target for a download.
        /// </summary>
        void UploadAuditAttachment(int auditId, string filePath);
        void DownloadAuditAttachment(int auditId, string filePath);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// InterfaceIsDual exposes these members both through the vtable and through IDispatch, so
    /// script and late-bound clients can call them by name as well as early-bound ones.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("CB029CA8-24A1-42DE-83FD-34A885F79C14")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManAuditJournal
    {
        /// <summary>
        /// This links the journal back to the document profile that the audited event belongs to.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManProfile Profile { get; }
        int AuditID { get; }
        /// <summary>
        /// It writes the journal's attachment to the given path, much as DownloadAuditAttachment
        /// does when given this journal's AuditID.
        /// </summary>
        void GetCopy(string filePath);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// A single factory member is added on top of the IManDMS3 chain. Callers must hold this
    /// interface, not the older ones, to reach it.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("F5766EBA-23AA-4bef-8E46-00FA23AF5979")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDMS4 : Com.Jaldenex.WorkSite.weldaVo.IManDMS3, Com.Jaldenex.WorkSite.weldaVo.IManDMS, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        Com.Jaldenex.WorkSite.weldaVo.IManAdditionalProperties CreateAdditionalProperties();
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// Two flags are declared with no base interface, so the object must be queried for this GUID
    /// separately. The names point at imFolderViewType and IManFolder3.ViewType, but the link
    /// between them is not defined here.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("FA2598FB-574E-40AB-ABE6-DE8E95BFBF7D")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDMSFolderEarlyBind
    {
        bool BindFolderViewType { get; set; }
        bool BindFolderEffectiveAccess { get; set; }
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("68A90FAE-A88E-4F3C-B264-569699D42C4A")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDMSOffSiteAccess : Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        /// <summary>
        /// This returns a second IManDMS, so the full DMS surface is reused for the off-site
        /// connection rather than duplicated here.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManDMS OffSiteDMS { get; }
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("3439FA9E-34DF-401b-95C4-E52B261B3008")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDatabase4 : Com.Jaldenex.WorkSite.weldaVo.IManDatabase3, Com.Jaldenex.WorkSite.weldaVo.IManDatabase2, Com.Jaldenex.WorkSite.weldaVo.IManDatabase, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        /// <summary>
        /// The profile is checked and the problems come back as an IManProfileErrors collection
        /// rather than as a single result.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManProfileErrors VerifyProfile(Com.Jaldenex.WorkSite.weldaVo.IManProfile profile);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// This interface lists IManDatabase4 directly, so it inherits VerifyProfile along with its own
    /// member.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("FF34D0CB-54E5-46e9-9567-4F144F729EF6")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDatabase6 : Com.Jaldenex.WorkSite.weldaVo.IManDatabase4, Com.Jaldenex.WorkSite.weldaVo.IManDatabase3, Com.Jaldenex.WorkSite.weldaVo.IManDatabase2, Com.Jaldenex.WorkSite.weldaVo.IManDatabase, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        /// <summary>
        /// The path is used to look up a document type. The boolean parameter, named as it stands,
        /// controls how an unknown type is treated; its effect depends on the implementation.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManDocumentType2 GetDocumentTypeFromPath2(string DocumentPath, bool bIgrnoreUnknownType);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// The three queries differ only in scope. The first takes just a status, the second is limited
    /// to one user id, and the third spans all users. All return the same IEMFilingRequests
    /// collection type.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("C81AA236-57C9-474B-9EF2-43E5E6ABBB5B")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDatabaseEM2 : Com.Jaldenex.WorkSite.weldaVo.IManDatabaseEM, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        Com.Jaldenex.WorkSite.weldaVo.IEMFilingRequests EMFilingRequestsByStatusCode(Com.Jaldenex.WorkSite.weldaVo.EMRequestStatus statusCode);
        Com.Jaldenex.WorkSite.weldaVo.IEMFilingRequests EMFilingRequestsForUserByStatusCode(string userId_, Com.Jaldenex.WorkSite.weldaVo.EMRequestStatus statusCode);
        Com.Jaldenex.WorkSite.weldaVo.IEMFilingRequests EMFilingRequestsForAllUsersByStatusCode(Com.Jaldenex.WorkSite.weldaVo.EMRequestStatus statusCode);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// These overloads repeat the EM2 status queries with a StartSID and a MaxCount, so a caller
    /// can fetch results in bounded batches. How each value is read is up to the implementer.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("12A5C117-852F-4FBC-AC1C-50B021197DBE")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDatabaseEM3 : Com.Jaldenex.WorkSite.weldaVo.IManDatabaseEM2, Com.Jaldenex.WorkSite.weldaVo.IManDatabaseEM, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        Com.Jaldenex.WorkSite.weldaVo.IEMFilingRequests EMFilingRequestsByStatusCode2(Com.Jaldenex.WorkSite.weldaVo.EMRequestStatus StatusCode, int StartSID, int MaxCount);
        Com.Jaldenex.WorkSite.weldaVo.IEMFilingRequests EMFilingRequestsForUserByStatusCode2(string UserID, Com.Jaldenex.WorkSite.weldaVo.EMRequestStatus StatusCode, int StartSID, int MaxCount);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// Both members take the same pair of alias strings. One searches for users and the other
    /// returns the effective policy as an imSecurityPolicyType.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("5695C59B-6BEC-4CC6-B6FC-9E646DBC8107")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDatabaseSPM
    {
        /// <summary>
        /// The bool is passed by ref, so the callee can set it to report overflow alongside the
        /// returned user collection. Callers must supply a variable, not a constant.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManUsers SearchUsersSPM(string strC1Alias, string strC2Alias, string SearchCriteria, Com.Jaldenex.WorkSite.weldaVo.imSearchAttributeType searchType, bool SearchAtBegin, Com.Jaldenex.WorkSite.weldaVo.imNOSType sVal, ref bool overflow);
        Com.Jaldenex.WorkSite.weldaVo.imSecurityPolicyType GetEffectiveSecurityPolicy(string strC1Alias, string strC2Alias);
    }
    /// <summary>
    /// The values are fixed explicitly, so the numbers crossing the COM boundary stay stable even
    /// if members are reordered or added.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public enum imSecurityPolicyType
    {
        im_SPM_None = 48,

        im_SPM_Exclusionary = 49,

        im_SPM_Restricted = 50,
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// This extends a history entry with an audit id and an optional journal. Callers can test
    /// HasJournal before reading Journal.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("A2C42590-A701-45C4-BEF5-A20CC972A225")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDocumentHistory2 : Com.Jaldenex.WorkSite.weldaVo.IManDocumentHistory, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        int ID { get; }
        bool HasJournal { get; }
        Com.Jaldenex.WorkSite.weldaVo.IManAuditJournal Journal { get; }
        /// <summary>
        /// Attaching a file returns the resulting IManAuditJournal, so the caller gets the journal
        /// and its AuditID without a second lookup.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManAuditJournal AddAttachment(string filePath_);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("62EA9273-C021-42BD-88EB-FB9BD7FE2C69")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManDocumentMove
    {
        /// <summary>
        /// Both the source and the destination folder are passed, so the document's current
        /// location is named explicitly.
        /// </summary>
        void Move(Com.Jaldenex.WorkSite.weldaVo.IManFolder SrcFolder, Com.Jaldenex.WorkSite.weldaVo.IManFolder DestFolder);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("102097AB-81A6-48C8-8600-3FC097D6B52E")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManFolder3 : Com.Jaldenex.WorkSite.weldaVo.IManFolder2, Com.Jaldenex.WorkSite.weldaVo.IManFolder, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        /// <summary>
        /// The view type is read-only and drawn from imFolderViewType, which includes the link-site
        /// kinds that IManLinkSiteFolder deals with.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.imFolderViewType ViewType { get; }
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("12257FE3-A0FC-485A-A95F-8282CB11D8B0")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManHistoryList2 : Com.Jaldenex.WorkSite.weldaVo.IManHistoryList, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        /// <summary>
        /// AuditId is passed by ref, so the callee can write back the id of the audit record it
        /// creates. A caller can then hand that id to IManAuditDatabase or match it with
        /// IManAuditJournal.AuditID. Custom numbers are typed as strings here, not ints.
        /// </summary>
        void AddWithAttachment(Com.Jaldenex.WorkSite.weldaVo.imHistEvent Activity, int duration, int PagesPrinted, ref int AuditId, string AttachmentPath, string application, string comment, string location, string CustomString1, string CustomString2, string CustomNumber1, string CustomNumber2, string CustomNumber3);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// This builds on IManFolder3, so a link-site folder also exposes ViewType, and it adds a way
    /// to turn itself into REST connection details.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("C9FF2401-4E68-45CE-809E-E81D441524D3")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManLinkSiteFolder : Com.Jaldenex.WorkSite.weldaVo.IManFolder3, Com.Jaldenex.WorkSite.weldaVo.IManFolder2, Com.Jaldenex.WorkSite.weldaVo.IManFolder, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        Com.Jaldenex.WorkSite.weldaVo.IManLinkSiteRestFolder ResolveLinkSiteRestFolder();
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("A11E459C-58CB-4987-9468-3934DDBF8E62")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManLinkSiteRestFolder
    {
        /// <summary>
        /// These values are read-only strings exposed for making REST calls to the link site. They
        /// include token values, so they should be handled like credentials.
        /// </summary>
        string LinkSiteDomain { get; }
        string LinkSiteEid { get; }
        string LinkSiteDatabase { get; }
        string LinkSiteJwt { get; }
        string LinkSiteXwt { get; }
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("83080FA1-93F2-405B-8306-14676D01AF9F")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManLoginAgentSession
    {
        /// <summary>
        /// Callers can check this flag to see whether the session was set up through
        /// LoginWithAgent.
        /// </summary>
        bool IsLoginAgentSession { get; }
        
        /// <summary>
        /// The agent is marshalled in only, as an IDispatch pointer. The object passed must
        /// therefore be COM-visible and support late binding, and nothing is returned through the
        /// parameter.
        /// </summary>
        void LoginWithAgent([global::System.Runtime.InteropServices.InAttribute(), global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pDispLoginAgent);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("5CAD5E91-8DA6-4028-B510-6011F85658E4")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManSPMFolder
    {
        Com.Jaldenex.WorkSite.weldaVo.imSecurityPolicyType SecurityPolicy { get; }
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("EA736F0F-BF7F-4637-BA91-415B34B6D1CB")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManSSOSession
    {
        /// <summary>
        /// This reports whether the current session came from SSOLogin.
        /// </summary>
        bool SSOSession { get; }

        /// <summary>
        /// The identifier string is read according to ssoAuthType_, so it must match the kind of
        /// credential the enum value names.
        /// </summary>
        void SSOLogin(string SSOAuthIdentifier, Com.Jaldenex.WorkSite.weldaVo.imSSOAuthType ssoAuthType_);
    }
    /// <summary>
    /// No values are given, so the members take 0 to 3 in declaration order. Inserting or
    /// reordering a member would change the numbers that COM callers send.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public enum imSSOAuthType
    {
        imSAML_ATTR,

        imSAML_ASSERT,

        imAUTH_KERBEROS,

        imAUTH_WORKSITE_TOKEN,
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// This is a dual collection of IManServerProperty entries keyed by server name, reachable by
    /// index or by name. IManSessions2.CreateServerProperties builds one and
    /// IManSession6.ServerProperties holds one.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("B1EFCD90-5F9A-47fb-9634-4DE15C847D72")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManServerProperties
    {
        int Count { get; }
        
        bool Empty { get; }
        
        /// <summary>
        /// The entry for the new server is returned, so the caller can set its port, credentials
        /// and flags directly after adding it.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManServerProperty Add(string ServerName);
        
        void Clear();
        
        /// <summary>
        /// Lookups and removals come in pairs, by index and by server name. The index base is set
        /// by the implementer.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManServerProperty ItemByIndex(int index);
        
        Com.Jaldenex.WorkSite.weldaVo.IManServerProperty ItemByServerName(string ServerName);
        
        void RemoveByIndex(int index);
        
        void RemoveByServerName(string ServerName);
        
        /// <summary>
        /// Because a public GetEnumerator is declared, C# foreach can iterate over the collection
        /// directly through this interface.
        /// </summary>
        global::System.Collections.IEnumerator GetEnumerator();
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// Each entry describes how to connect to one server. ServerName is fixed when the entry is
    /// added and is read-only afterwards.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("1BF0E4E9-B16B-412c-821F-54C2F99CF6C6")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManServerProperty
    {
        string ServerName { get; }
        
        int Port { get; set; }
        
        string UserId { get; set; }
        
        /// <summary>
        /// Password is set-only, so it cannot be read back through this interface once assigned.
        /// </summary>
        string Password { set; }
        
        bool TrustedLogin { get; set; }
        
        bool HttpServer { get; set; }
        
        bool SSLEnabled { get; set; }
        
        int ConnectionPriority { get; set; }
        
        /// <summary>
        /// Connected is read-only and reports state; callers set the other connection fields but
        /// cannot set this one.
        /// </summary>
        bool Connected { get; }
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// These logins add an explicit domain for the trusted form and an HTTPS form to the session.
    /// Callers must hold IManSession4 or a later session interface to use them.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("A9522D87-4723-429f-8F7C-5C51A53C0DE2")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManSession4 : Com.Jaldenex.WorkSite.weldaVo.IManSession3, Com.Jaldenex.WorkSite.weldaVo.IManSession, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        void TrustedLogin3(string UserId, string Password, string Domain);
        void TrustedLoginHTTPS(string UserID, string Password);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("0666E111-E7CF-46e9-8218-6582B8070A16")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManSession5 : Com.Jaldenex.WorkSite.weldaVo.IManSession4, Com.Jaldenex.WorkSite.weldaVo.IManSession3, Com.Jaldenex.WorkSite.weldaVo.IManSession, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        /// <summary>
        /// This single switch is added in IManSession5, and IManSession6 inherits it.
        /// </summary>
        bool UseOptimizedAttributeSelection { get; set; }
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("22B8D6EB-B80D-4d15-A557-99247725C677")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManSession6 : Com.Jaldenex.WorkSite.weldaVo.IManSession5, Com.Jaldenex.WorkSite.weldaVo.IManSession4, Com.Jaldenex.WorkSite.weldaVo.IManSession3, Com.Jaldenex.WorkSite.weldaVo.IManSession, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        /// <summary>
        /// Group sessions are named and carry a whole IManServerProperties set, so one session can
        /// be given several servers before GroupLogin is called.
        /// </summary>
        string SessionGroupName { get; }
        Com.Jaldenex.WorkSite.weldaVo.IManServerProperties ServerProperties { get; set; }
        void GroupLogin();
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("3FC68429-A809-4400-8AF4-713DC585EDE7")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManSessions2 : Com.Jaldenex.WorkSite.weldaVo.IManSessions, Com.Jaldenex.WorkSite.weldaVo.IManObject
    {
        Com.Jaldenex.WorkSite.weldaVo.IManServerProperties CreateServerProperties();
        /// <summary>
        /// This creates a named session group from a server set, usually one built with
        /// CreateServerProperties. It returns the new IManSession6, whose ServerProperties and
        /// GroupLogin then apply to that group.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManSession6 AddGroup(string GroupName, Com.Jaldenex.WorkSite.weldaVo.IManServerProperties Servers);
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// A virtual document has a target folder, a local path and a local check-in comment. New
    /// instances come from IManVirtualDocDatabase.CreateVirtualDocument.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("FE2A4390-A19E-4C1C-9B73-BE59FC1471AE")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManVirtualDocument
    {
        bool IsVirtualDoc { get; }
        
        Com.Jaldenex.WorkSite.weldaVo.IManFolder TargetFolder { get; set; }
        
        string LocalPath { get; set; }
        
        string CheckInCommentLocal { get; set; }
        
        /// <summary>
        /// Each call returns a new IManVirtualDocument for the next version, leaving the current
        /// one as is, so a caller can chain versions one after another.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManVirtualDocument CreateNextVirtualVersion();
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    [global::System.Runtime.InteropServices.GuidAttribute("E05E6DC7-5EB4-4D9E-BCA7-28F8721316DA")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IManVirtualDocDatabase
    {
        Com.Jaldenex.WorkSite.weldaVo.IManVirtualDocument CreateVirtualDocument();
    }
}
namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>
    /// The values are explicit and map directly onto IManFolder3.ViewType.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public enum imFolderViewType
    {
        IM_NONE = 0,

        IM_DOC = 1,

        IM_EMAIL = 2,

        IM_EMAIL_SEARCH = 3,

        IM_DOC_SEARCH = 4,

        IM_LINKSITE = 5,

        /// <summary>
        /// This name shares value 5 with IM_LINKSITE, so the two compare equal. Enum.ToString on 5
        /// does not guarantee which of the two names comes back.
        /// </summary>
        imFolderViewLinkSite = 5,

        IM_LINKSITE_SHARED = 6,

        IM_LINKSITE_SHORTCUT = 7,

        IM_LINKSITE_TOPSHARE = 8,

        IM_LINKSITE_SUBSHARE = 9,

        /// <summary>
        /// The REST link-site view sits at the end of the range. New view kinds need values that do
        /// not clash with existing ones.
        /// </summary>
        IM_LINKSITE_REST = 10,
    }
}

/*
 * Declares the COM interfaces through which callers reach the offline document store. These cover
 * login helpers, the top-level DMS object and its numbered extensions, databases, documents,
 * folders, forms, and the date and access types they use. The collections share one pattern: a
 * 1-based ItemByIndex, Count, Empty and IEnumerable, so both .NET and COM callers can enumerate
 * them. IOSDMS2 through IOSDMS4 each inherit the previous interfaces, so an object implementing
 * the newest one can also be used through any older one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode.Interfaces
{
    /// <summary>
    /// The interface is declared dual, so its members are reached both through the vtable in
    /// declaration order and by name through IDispatch. The fixed GUID is the IID clients bind to;
    /// changing it or reordering members breaks compiled clients.
    /// </summary>
    [Guid("2AF1502D-5170-402E-9DD7-A8D516AC6F98")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IADFSLogin
    {
        String Authenticate();
	    /// <summary>
	    /// TokenCreator and ParentWindow have only getters here, so callers can read them but
	    /// cannot assign them through this interface.
	    /// </summary>
	    Boolean TokenCreator {get;}
	    /// <summary>
	    /// ServerName, ServicePort, TimeOut and ADFSUrl are read-write and take no part in either
	    /// method's parameter list.
	    /// </summary>
	    String ServerName {get;set;}
	    Int32 ServicePort {get;set;}
	    Int32 TimeOut {get;set;}
        String RunAuthenticator(Boolean bRpc);
	    Int64 ParentWindow {get;}
	    String ADFSUrl {get;set;}
    }

    /// <summary>
    /// Shares Authenticate, ServerName, TimeOut and RunAuthenticator with IADFSLogin, and adds
    /// RestUrl and AppID in place of ServicePort, TokenCreator, ParentWindow and ADFSUrl. It has
    /// its own IID, so an object must implement each interface separately before callers can query
    /// it for that interface.
    /// </summary>
    [Guid("AD7CD8ED-E100-4FB8-BC43-E4D98FA329E3")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface ICommonLogin
    {
        String Authenticate();
	    String ServerName {get;set;}
	    Int32 TimeOut {get;set;}
        String RunAuthenticator(Boolean bRpc);
	    /// <summary>
	    /// RestUrl and AppID are read-write, like ServerName and TimeOut.
	    /// </summary>
	    String RestUrl {get;set;}
	    String AppID {get;set;}

    }

    /// <summary>
    /// Has no login call of its own. Token, UserID, UserEmail and PreferredLibrary are read-only,
    /// and AppCookie is write-only.
    /// </summary>
    [Guid("3B3E288E-48C5-4CF8-90E7-30F3C9561F9D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface ICommonLogin2
    {
         String Token {get;}
         /// <summary>
         /// With only a setter, a caller can supply a cookie but can never read it back through
         /// this interface.
         /// </summary>
         String AppCookie {set;}
	     String UserID {get;}
	     String UserEmail {get;}
	     String PreferredLibrary {get;}
    }

    /// <summary>
    /// Has no InterfaceType attribute, so it takes the default dual form.
    /// </summary>
    [Guid("9D980CD1-BBC0-11d2-8313-00A0C932328D")]
    public interface INRTPortableMode
    {
        /// <summary>
        /// DispId(0) makes IsPortable the default member, which late-bound callers can reach
        /// without naming it.
        /// </summary>
        [DispId(0)]
        Boolean IsPortable();
    }

    /// <summary>
    /// Additional custom properties of a document.
    /// </summary>
    [Guid("0CC00134-7E45-4bfc-9EF9-58C2FC1470DD")]
    [ComVisible(true)]
    public interface IOSAdditionalProperties : IOSObject, IEnumerable
    {
        /// <summary>
        /// Returns an IOSAdditionalProperty item in a 1-based index.
        /// </summary>
        IOSAdditionalProperty ItemByIndex(int OneBasedIndex);

        /// <summary>
        /// Returns an IOSAdditionalProperty item based on its name.
        /// </summary>
        IOSAdditionalProperty ItemByName(String name);

        /// <summary>
        /// Returns whether or not a property with the given name exists.
        /// </summary>
        Boolean ContainsByName(String name);

        /// <summary>
        /// Returns the number of additional properties.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Returns whether or not the collection is empty.
        /// </summary>
        Boolean Empty { get; }
    }

    /// <summary>
    /// A custom attribute on a document.
    /// </summary>
    [Guid("3473D5AF-A20F-4585-9173-E32286323313")]
    [ComVisible(true)]
    public interface IOSAdditionalProperty
    {
        /// <summary>
        /// Returns the name of the custom property.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Returns the value of the custom property.
        /// </summary>
        String Value { get; }
    }

    /// <summary>
    /// Definition of a profile field.
    /// </summary>
    [Guid("01693FC3-6333-487b-8FDA-48E99D9C9379")]
    public interface IOSAttributeDefinition : IOSObject
    {
        /// <summary>
        /// The field ID.
        /// </summary>
        imProfileAttributeID AttrID { get; }

        /// <summary>
        /// The human-readable profile field name.
        /// </summary>
        String Caption { get; }

        /// <summary>
        /// The database field name.
        /// </summary>
        String FieldName { get; }

        /// <summary>
        /// The maximum size of the field.
        /// </summary>
        int Size { get; }

        /// <summary>
        /// The attribute type (String, Integer, etc.)
        /// </summary>
        imAttributeType Type { get; }
    }

    /// <summary>
    /// A collection of attribute definitions.
    /// </summary>
    [Guid("B3A8621B-4E8B-421c-A206-17D1BEC6E3E7")]
    public interface IOSAttributeDefinitions : IOSObject, IEnumerable
    {
        /// <summary>
        /// Returns an attribute definition by ID.
        /// </summary>
        IOSAttributeDefinition ItemByID(imProfileAttributeID attrID);

        /// <summary>
        /// Gets an object by index, where the index may be either an
        /// integer index or a String.
        /// </summary>
        /// <param name="index">The index of the item to return. The index may be an
        /// integer (starting at 1) or a String.</param>
        /// <returns>The appropriate object.</returns>
        IOSAttributeDefinition Item(object index);

        /// <summary>
        /// The number of definitions in the collection.
        /// </summary>
        int Count { get; }
    }

    /// <summary>
    /// A collection of IOSContent objects.
    /// </summary>
    [Guid("A2C04144-4324-4865-92D3-317558CFD262")]
    [ComVisible(true)]
    public interface IOSContents : IOSObject, IEnumerable
    {
        /// <summary>
        /// Returns an item based on its 1-based index in the collection.
        /// </summary>
        IOSContent ItemByIndex(int OneBasedIndex);

        /// <summary>
        /// The number of items in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Whether or not the collection is empty.
        /// </summary>
        Boolean Empty { get; }

        /// <summary>
        /// Refreshes the collection.
        /// </summary>
        void Refresh();
    }

    /// <summary>
    /// Represents a control in a dialog.
    /// </summary>
    [Guid("7303F0E1-C3B4-475f-A208-01B60E1BDB94")]
    public interface IOSControl
    {
        /// <summary>
        /// The control ID.
        /// </summary>
        int ControlID { get; }

        /// <summary>
        /// The human-readable caption of the control.
        /// </summary>
        String Caption { get; }

        /// <summary>
        /// The type of the control.
        /// </summary>
        imControlType Type { get; }

        /// <summary>
        /// The tab order of the control.
        /// </summary>
        int TabOrder { get; }

        /// <summary>
        /// The top position of the control.
        /// </summary>
        int Top { get; }

        /// <summary>
        /// The left position of the control.
        /// </summary>
        int Left { get; }

        /// <summary>
        /// The bottom position of the control.
        /// </summary>
        int Bottom { get; }

        /// <summary>
        /// The right position of the control.
        /// </summary>
        int Right { get; }

        /// <summary>
        /// A colon-terminated String denoting the associated KPro ActiveX control.
        /// </summary>
        String ProgID { get; }

        /// <summary>
        /// The properties in a K-Pro-recognized mini format.
        /// </summary>
        object ActiveXProperties { get; }
    }

    /// <summary>
    /// A collection of IOSControl objects.
    /// </summary>
    [Guid("1A87459D-9E6A-410f-89EC-E46316EC727D")]
    public interface IOSControls : IEnumerable
    {
        /// <summary>
        /// Returns an item based on its 1-based index in the collection.
        /// </summary>
        IOSControl ItemByIndex(int OneBasedIndex);

        /// <summary>
        /// The number of items in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Whether or not the collection is empty.
        /// </summary>
        Boolean Empty { get; }
    }

    /// <summary>
    /// A custom attribute on a document.
    /// </summary>
    [Guid("AAC84D50-2EA4-44b7-85B7-2020928EE5E8")]
    public interface IOSCustomAttribute
    {
        /// <summary>
        /// The name of the custom attribute.
        /// </summary>
        String Name { get; }
    }

    /// <summary>
    /// The primary object encompassing the entire client.
    /// </summary>
    [Guid("0EE73751-6ED7-4b44-95CD-3A8EC70BFD1C")]
    public interface IOSDMS
    {
        /// <summary>
        /// This object's object ID from the IOSObject interface.
        /// </summary>
        String ObjectID { get; }

        /// <summary>
        /// Creates a new date range object.
        /// </summary>
        IOSDateRange CreateDateRange();

        /// <summary>
        /// Gets an object from an ID, as returned in ObjectID from any OSObject.
        /// </summary>
        Object GetObjectByID(String s);

        /// <summary>
        /// Gets an object from a SID. Deprecated. Use the sync API.
        /// </summary>
        Object GetObjectBySID(String s);

        /// <summary>
        /// Gets a document from an offsite SID. Deprecated. Use the sync API.
        /// </summary>
        IOSDocument GetDocumentByOffsiteSID(int sid);

        /// <summary>
        /// The application name passed to servers for logging purposes.
        /// </summary>
        String ApplicationName { get; set; }

        /// <summary>
        /// The client machine name passed to servers for logging purposes.
        /// </summary>
        String ComputerName { get; set; }

        /// <summary>
        /// The locale identifier.
        /// </summary>
        int LocaleID { get; set; }

        /// <summary>
        /// The collection of sessions managed by this DMS.
        /// </summary>
        IOSSessions Sessions { get; }

        /// <summary>
        /// Synchronizes the content of the Offsite catalog.
        /// </summary>
        void SyncWithOnline(IManDMS dms);

        /// <summary>
        /// Verifies initialization to the degree possible by the implementation.
        /// Throws application-defined exceptions, e.g. AutoLoginUserChanged or
        /// PrimaryDatabaseChanged, in case of problems.
        /// </summary>
        void VerifyInitialized();

        /// <summary>
        /// Returns a value indicating whether a previous sync has been performed.
        /// </summary>
        Boolean PreviouslySynced { get; }
    }

    /// <summary>
    /// Extended version of the base DMS interface.
    /// </summary>
    [Guid("52DDE007-78FB-465b-9597-C57437F8391C")]
    public interface IOSDMS2 : IOSDMS
    {
        /// <summary>
        /// Be very careful when using this call. It starts the process of auto-logging-in
        /// to a database in the background, and downloading the folder properties. This
        /// is needed to set up Outlook and similar products where a quick startup 
        /// and correct display of available tree structure is required.
        /// </summary>
        void BeginVerifyInitialized();
    }

    /// <summary>
    /// Extended version of the base DMS interface.
    /// </summary>
    [Guid("83BE4F92-7C93-4c92-BAA3-0DF7E37E746B")]
    public interface IOSDMS3 : IOSDMS2, IOSDMS
    {
        /// <summary>
        /// Identifies a single document by database name, document number and version, in contrast
        /// to the single string ID that GetObjectByID takes. Declaring it on a new interface leaves
        /// IOSDMS and IOSDMS2 unchanged for clients compiled against them.
        /// </summary>
        IOSDocument GetDocument(String dbname, int docnum, int version);
    }

    /// <summary>
    /// Listing IOSDMS3, IOSDMS2 and IOSDMS in the base list adds nothing in C#, because IOSDMS3
    /// already inherits the other two; the list only spells out the chain.
    /// </summary>
    [Guid("ABA31FC5-81EC-4222-9397-B84B315335E1")]
    public interface IOSDMS4 : IOSDMS3, IOSDMS2, IOSDMS
    {
        /// <summary>
        /// Reports its answer through a Boolean return value, whereas VerifyInitialized signals
        /// problems by throwing.
        /// </summary>
        Boolean IsOffSiteConfigured();
    }

    /// <summary>
    /// A database.
    /// </summary>
    [Guid("09552163-D8FA-4663-9292-0E1FF76617CB")]
    public interface IOSDatabase
    {
        /// <summary>
        /// Creates a new, empty document in the Offsite catalog for this database.
        /// </summary>
        IOSDocument CreateDocument();

        /// <summary>
        /// Deletes a document by ID and version from the catalog.
        /// </summary>
        void DeleteDocument(int number, int version);

        /// <summary>
        /// Searches documents based on the given SearchParameters. If SearchTree is true,
        /// the Folder is not considered in the search. Otherwise it is.
        /// </summary>
        IOSContents SearchDocuments(IOSProfileSearchParameters SearchParameters, Boolean SearchTree);

        /// <summary>
        /// An IOSContents interface representing documents that are checked out to this machine.
        /// </summary>
        IOSContents CheckedOutList { get; }

        /// <summary>
        /// The name of the database.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Returns a reference to the root folder. The root folder has special access methods.
        /// </summary>
        IOSFolder Root { get; }

        /// <summary>
        /// Returns a reference to the session associated with this database.
        /// </summary>
        IOSSession Session { get; }

        /// <summary>
        /// Returns the worklist associated with this database.
        /// </summary>
        IOSContents Worklist { get; }

        /// <summary>
        /// Returns the user's root folders.
        /// </summary>
        IOSFolders MyRootFolders { get; }

        /// <summary>
        /// Returns the other users' root folders.
        /// </summary>
        IOSFolders OtherRootFolders { get; }

        /// <summary>
        /// Returns the user's workspaces (if the user has an enhanced license).
        /// </summary>
        IOSFolders MyWorkspaces { get; }

        /// <summary>
        /// Returns other users' worksapces.
        /// </summary>
        IOSFolders OtherWorkspaces { get; }

        /// <summary>
        /// Returns a collection of forms for this database.
        /// </summary>
        IOSForms Forms { get; }

        /// <summary>
        /// Returns a collection of attribute definitions.
        /// </summary>
        IOSAttributeDefinitions AttributeDefinitions { get; }

        /// <summary>
        /// Inserts a copy of the given document, at the current composite version,
        /// into the offline library. fileLocation must be an existing, fully qualified
        /// physical file path. If FolderOrNull is null, the document is inserted
        /// to the library's "unfiled docs" document collection, otherwise it is filed.
        /// Note that this takes care of marking the document as an insert.
        /// </summary>
        IOSDocument InsertOffline(IManDocument onlineDoc, string fileLocation, IManFolder folderOrNull);
    }

    /// <summary>
    /// A collection of IOSDatabase objects.
    /// </summary>
    [Guid("2B4560B9-2815-4b86-95F9-89628C7BC8A9")]
    public interface IOSDatabases : IEnumerable
    {
        /// <summary>
        /// Returns an item based on its 1-based index in the collection.
        /// </summary>
        IOSDatabase ItemByIndex(int OneBasedIndex);

        /// <summary>
        /// Returns an item based on its database name.
        /// </summary>
        IOSDatabase ItemByName(String DatabaseName);

        /// <summary>
        /// The number of items in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Whether or not the collection is empty.
        /// </summary>
        Boolean Empty { get; }
    }

    /// <summary>
    /// A date that can be either set or unset.
    /// </summary>
    [Guid("C5AAC97C-FE47-47bc-8E76-D0D675FC9F66")]
    public interface IOSDate
    {
        /// <summary>
        /// Clears the date, marking it as unset.
        /// </summary>
        void Clear();

        /// <summary>
        /// Whether or not the date has been set.
        /// </summary>
        Boolean IsSet { get; }

        /// <summary>
        /// The value of the date.
        /// </summary>
        DateTime Value { get; set; }
    }

    /// <summary>
    /// An absolute or relative date range.
    /// </summary>
    [Guid("37293F27-0DFD-45ca-97C5-576BF6695A9A")]
    public interface IOSDateRange
    {
        /// <summary>
        /// The absolute end date, if DateRangeType is set to Absolute.
        /// </summary>
        IOSDate AbsoluteEndDate { get; }

        /// <summary>
        /// The absolute start date, if DateRangeType is set to Absolute.
        /// </summary>
        IOSDate AbsoluteStartDate { get; }

        /// <summary>
        /// The type of the date range: absolute or relative.
        /// </summary>
        DateRangeType DateRangeType { get; set; }

        /// <summary>
        /// The relative end date.
        /// </summary>
        IOSRelativeDate RelativeEndDate { get; }

        /// <summary>
        /// The relative start date.
        /// </summary>
        IOSRelativeDate RelativeStartDate { get; }

        /// <summary>
        /// The granularity of the relative date range.
        /// </summary>
        RelativeGranularity RelativeGranularity { get; set; }

        /// <summary>
        /// Returns the value of the appropriate date range.
        /// To get the value based on system date format, through this property.
        /// e.g. (14/12/2011, 17/12/2011)
        /// </summary>
        String Value { get; set; }

        /// <summary>
        /// Returns the agnostic value of the appropriate date range.
        /// Date will always be in yyyy/MM/dd format.
        /// e.g. (2011/12/14, 2011/12/17)
        /// </summary>
        String AgnosticValue { get; }
    }

    /// <summary>
    /// Specifies whether a date range is considered absolute or relative.
    /// </summary>
    public enum DateRangeType
    {
        /// <summary>
        /// The date range is considered absolute.
        /// </summary>
        Absolute,

        /// <summary>
        /// The date range is considered relative.
        /// </summary>
        Relative
    }

    /// <summary>
    /// Effective access to an object.
    /// </summary>
    public enum EffectiveAccess
    {
        /// <summary>
        /// Read access.
        /// </summary>
        Read = 1,

        /// <summary>
        /// Read-write access (create/delete if it's a folder).
        /// </summary>
        ReadWrite = 2,

        /// <summary>
        /// Full control.
        /// </summary>
        All = 3,

        /// <summary>
        /// No access.
        /// </summary>
        None = 0
    }
}

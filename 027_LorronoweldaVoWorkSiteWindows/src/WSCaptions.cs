/*
 * Resolves display captions and column data types for profile attribute IDs, for document,
 * workspace and email views. A static constructor fills two shared maps once, before the type is
 * first used. One maps attribute IDs to data types. The other, driven by registry settings,
 * records which custom fields show email captions such as From, To or Send Time.
 * GetCaptionFromProfileAttributeID asks the database's attribute definitions first, then falls
 * back to localized resource strings, description-field remapping and view-specific overrides
 * chosen by ViewType; GetAllCaptions repeats that for every ID in the type map. Each instance
 * holds only a database and a view type, so set Database (or pass a db) and ViewType before
 * calling the lookups.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Lorrono.weldaVo.WorkSite.Windows.Common;
using System.Collections;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    /// <summary>Used to get Display caption corresponding to iManAttributeType<br />
    /// Currently used with profile/document/email attributes of types imATTR_TYPE_CUSTOM,<br />
    /// imATTR_TYPE_USER imATTR_TYPE_INTERNAL
    /// </summary>
    public class WSCaptions
    {
        /// <summary>
        /// Kind of value held in the column behind an attribute; each lookup reports it alongside
        /// the caption, and DataType_NOTHING is what a lookup reports when it found no caption or
        /// failed.
        /// </summary>
        public enum CaptionDataTypes
        {
            DataType_BSTR,
            DataType_I4,
            DataType_DISPATCH,
            DataType_DATE,
            DataType_TIME,
            DataType_BOOL,
            /// <summary>
            /// Given only to imProfileSize in the type map, so size values are distinguishable from
            /// plain integers such as imProfileDocNum.
            /// </summary>
            DataType_SIZE,
            /// <summary>
            /// Never stored in the type map; it appears only as the failure result of
            /// GetCaptionFromProfileAttributeID.
            /// </summary>
            DataType_NOTHING
        }
        /// <summary>
        /// Selects view-specific caption overrides in GetCaptionFromProfileAttributeID:
        /// WorkSpaceView renames the author field and EmailView applies the registry-driven email
        /// captions, while DocView, Search and UniversalSearch get no override. A field of this
        /// type that was never set holds DocView, the member with value zero.
        /// </summary>
        public enum ViewTypes
        {
            DocView,
            EmailView,
            WorkSpaceView,
            Search,
            UniversalSearch
        }

        /// <summary>
        /// Database used by the overloads that take no db argument; null until the Database
        /// property is set.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManDatabase _iManDB;
        /// <summary>
        /// View type consulted on every caption lookup made through this instance; it changes
        /// results only for the author field and the email-mapped fields.
        /// </summary>
        private ViewTypes _viewType;
        /// <summary>
        /// Shared by all instances and filled once by the static constructor. Its keys are exactly
        /// the IDs GetAllCaptions enumerates, and its indexer supplies each data type, so an ID
        /// missing from it makes the caption lookup return false and GetAttributeDataType throw
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<imProfileAttributeID, CaptionDataTypes> attributeIDs = new Dictionary<imProfileAttributeID, CaptionDataTypes>();
        /// <summary>
        /// Logical email field name to localized caption. The six fixed keys are written once and
        /// then only read, by initEmailViewFieldMapping and LoadDefaultValues.
        /// </summary>
        private static Dictionary<string, string> emailFieldsMap = new Dictionary<string, string>();
        /// <summary>
        /// Attribute ID to the caption shown for it in EmailView, filled by
        /// initEmailViewFieldMapping and LoadDefaultValues through the indexer. When two email
        /// fields resolve to the same custom slot, the one written later replaces the earlier
        /// caption.
        /// </summary>
        private static Dictionary<imProfileAttributeID, string> emailViewFieldMapping = new Dictionary<imProfileAttributeID, string>();
        /// <summary>
        /// Absolute form of the registry key for the email custom fields map; it ends in the same
        /// segments as the relative key below.
        /// </summary>
        public static string KEY_MAILSITE_CUSTFIELDSMAP = "SOFTWARE\\Jaldenex\\WorkSite\\8.0\\Integration\\Custom Fields Map";
        /// <summary>
        /// Relative form; each read below appends a field name directly after the trailing
        /// backslash, so the path passed for the From entry is this string followed by From.
        /// </summary>
        public static string KEY_REL_MAILSITE_CUSTFIELDSMAP = "Integration\\Custom Fields Map\\";

        /// <summary>
        /// Runs once before the first use of the type; no instance state is involved, so every
        /// instance sees the same maps.
        /// </summary>
        static WSCaptions()
        {
            // Fills the type map first; every key the email mapping can write is already typed by
            // the time a lookup reads it.
            initMaps();
            // Catches its own exceptions, so a registry problem leaves the email map partly filled
            // rather than stopping type initialization.
            initEmailViewFieldMapping();
        }

        /// <summary>
        /// Records the data type of each known attribute ID. Every key initEmailViewFieldMapping
        /// can write (imProfileDescription, Custom13 to 16, Custom21 to 24) is present here, which
        /// the EmailView branch of the caption lookup needs when it reads the type of the mapped
        /// ID. Dictionary.Add throws on a repeated key, so each ID may be listed once.
        /// </summary>
        private static void initMaps()
        {
            attributeIDs.Add(imProfileAttributeID.imProfileDatabase, CaptionDataTypes.DataType_DISPATCH);
            attributeIDs.Add(imProfileAttributeID.imProfileDocNum, CaptionDataTypes.DataType_I4);
            attributeIDs.Add(imProfileAttributeID.imProfileVersion, CaptionDataTypes.DataType_I4);
            attributeIDs.Add(imProfileAttributeID.imProfileDescription, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileName, CaptionDataTypes.DataType_DISPATCH);
            attributeIDs.Add(imProfileAttributeID.imProfileAuthor, CaptionDataTypes.DataType_DISPATCH);
            attributeIDs.Add(imProfileAttributeID.imProfileOperator, CaptionDataTypes.DataType_DISPATCH);
            attributeIDs.Add(imProfileAttributeID.imProfileType, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileClass, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileSubClass, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileEditDate, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileCreateDate, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileRetainDays, CaptionDataTypes.DataType_I4);
            attributeIDs.Add(imProfileAttributeID.imProfileSize, CaptionDataTypes.DataType_SIZE);
            attributeIDs.Add(imProfileAttributeID.imProfileIndexable, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileIsRelated, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileLocation, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileDefaultSecurity, CaptionDataTypes.DataType_I4);
            attributeIDs.Add(imProfileAttributeID.imProfileLastUser, CaptionDataTypes.DataType_DISPATCH);
            attributeIDs.Add(imProfileAttributeID.imProfileInUseBy, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileNetNode, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileInUse, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileCheckedOut, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileArchived, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileComment, CaptionDataTypes.DataType_BSTR);
            // Custom1 to Custom16 are text, Custom17 to 20 integers, Custom21 to 24 dates and
            // Custom25 to 28 booleans. The email range checks keep address fields on the text
            // slots 13 to 16 and time fields on the date slots 21 to 24.
            attributeIDs.Add(imProfileAttributeID.imProfileCustom1, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom2, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom3, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom4, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom5, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom6, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom7, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom8, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom9, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom10, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom11, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom12, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom13, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom14, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom15, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom16, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom17, CaptionDataTypes.DataType_I4);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom18, CaptionDataTypes.DataType_I4);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom19, CaptionDataTypes.DataType_I4);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom20, CaptionDataTypes.DataType_I4);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom21, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom22, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom23, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom24, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom25, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom26, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom27, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom28, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom29, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom30, CaptionDataTypes.DataType_BSTR);
            // Description IDs are listed only for Custom1 to 12, 29 and 30 plus the author,
            // operator, type, class, subclass, last user and in-use-by fields; each is text
            // whatever the type of the field it describes.
            attributeIDs.Add(imProfileAttributeID.imProfileCustom1Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom2Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom3Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom4Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom5Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom6Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom7Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom8Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom9Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom10Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom11Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom12Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom29Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom30Description, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileAuthorDescription, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileOperatorDescription, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileTypeDescription, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileClassDescription, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileSubClassDescription, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileLastUserDescription, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileInUseByDescription, CaptionDataTypes.DataType_BSTR);
            // Edit, access and checkout times are stored as DATE here, so lookups report DATE for
            // them.
            attributeIDs.Add(imProfileAttributeID.imProfileEditTime, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileExtension, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileFullText, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileSubType, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileEditProfileTime, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileContainerID, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCustom31, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileMarkedForArchive, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileEchoEnabled, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileAccessTime, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileMessageUniqueID, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileIsExternal, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileHasAttachment, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileExternalAsNormal, CaptionDataTypes.DataType_BOOL);
            attributeIDs.Add(imProfileAttributeID.imProfileProjectItemSid, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileProjectItemParentSid, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCheckoutPath, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCheckoutDueDate, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileCheckoutComments, CaptionDataTypes.DataType_BSTR);
            attributeIDs.Add(imProfileAttributeID.imProfileCheckoutWhen, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileQuickRetrieve, CaptionDataTypes.DataType_DATE);
            attributeIDs.Add(imProfileAttributeID.imProfileDeclared, CaptionDataTypes.DataType_BOOL);
        }

        #region Public Members
        /// <summary>Operation dependent IManDatabase value</summary>
        public IManDatabase Database
        {
            get
            {
                return _iManDB;
            }
            set
            {
                // No check here; a null value is accepted and rejected only when an overload
                // without a db argument runs, which then throws ArgumentNullException.
                _iManDB = value;
            }
        }
        /// <summary>ViewType to be passed when mapping the email's customfields against onc's display fields</summary>
        public ViewTypes ViewType
        {
            get
            {
                return _viewType;
            }
            set
            {
                // Read on every lookup, so changing it between two GetAllCaptions calls changes
                // the captions returned for the author and email-mapped fields.
                _viewType = value;
            }
        }

        /// <summary>Gets all the captions for the profile for which caption is mapped<br />
        /// For internal fields too, where Caption is not defined in DB has been sent in
        /// CPations Map
        /// </summary>
        /// <param name="CaptionMap">Profile Attribute - Caption Map with Profile Attribute as the key</param>
        /// <returns>If map of all dispayable captions was successfully built up of not.</returns>
        public Boolean GetAllCaptions(out Dictionary<imProfileAttributeID, string> CaptionMap)
        {
            // Delegates with the stored Database, so a missing database surfaces as the
            // ArgumentNullException thrown by the overload below.
            return GetAllCaptions(_iManDB, out CaptionMap);
        }

        /// <summary>Gets all the captions for the profile for which caption is mapped<br />
        /// For internal fields too, where Caption is not defined in DB has been sent in
        /// CPations Map
        /// </summary>
        /// <param name="db">Database whose attribute definitions supply the captions</param>
        /// <param name="CaptionMap">Profile Attribute - Caption Map with Profile Attribute as the key</param>
        /// <returns>If map of all dispayable captions was successfully built up of not.</returns>
        public Boolean GetAllCaptions(IManDatabase db, out Dictionary<imProfileAttributeID, string> CaptionMap)
        {
            // Thrown to the caller rather than reported as a false result, unlike other failures.
            if (db == null)
                throw new ArgumentNullException("IManDatabase db", "Either pass in a valid IManDatabase or set the Database property");
            // Created before the try, so on a false return the caller still receives whatever
            // entries were added before the failure.
            CaptionMap = new Dictionary<imProfileAttributeID, string>();
            try
            {
                #region get the Caption from the DataBases

                string strCaption;
                CaptionDataTypes lDataType;
                // One lookup per key of the type map. The boolean result is ignored, so an ID with
                // no caption from any source is still added with an empty string, and the overall
                // result stays true.
                foreach (imProfileAttributeID pID in attributeIDs.Keys)
                {
                    this.GetCaptionFromProfileAttributeID(db, pID, out strCaption, out lDataType);
                    // Keys taken from attributeIDs are distinct, so Add never meets a duplicate
                    // here.
                    CaptionMap.Add(pID, strCaption);
                }
                #endregion
            }
            catch (Exception)
            {
                // Only exceptions that escape the per-ID lookup land here, since that method
                // catches its own failures and reports them as false.
                return false;
            }
            return true;
        }

        /// <summary>Gets the Caption value for the supplied lExID from the Db if available else refer the embedded resource<br />
        /// For internal fields whose Caption is not defined in DB, default Caption available from the localizable resources will be supplied
        /// </summary>
        /// <param name="lProfileExID">weldaVo Profile Id whose caption is required</param>
        /// <param name="strCaption">The corresponding caption retrieved</param>
        /// <param name="lDataType">One of CaptionDataTypes indicating the type of data in the corresponding column</param>
        /// <returns>Indicates if the caption was retrieved successfully or not</returns>
        public Boolean GetCaptionFromProfileAttributeID(imProfileAttributeID lProfileExID, out string strCaption, out CaptionDataTypes lDataType)
        {
            // Uses the stored Database; with none set this throws ArgumentNullException instead of
            // returning false.
            return GetCaptionFromProfileAttributeID(_iManDB, lProfileExID, out strCaption, out lDataType);
        }

        /// <summary>Gets the Caption value for the supplied lExID from the supplied Db if available else refer the embedded resource<br />
        /// For internal fields whose Caption is not defined in DB, default Caption available from the localizable resources will be supplied
        /// </summary>
        /// <param name="lProfileExID">weldaVo Profile Id whose caption is required</param>
        /// <param name="strCaption">The corresponding caption retrieved</param>
        /// <param name="db">Database whose attribute definitions supply the captions</param>
        /// <param name="lDataType">One of Data type specifying the type of profile attribute id</param>
        /// <returns>Indicates if the caption was retrieved successfully or not</returns>
        public Boolean GetCaptionFromProfileAttributeID(IManDatabase db, imProfileAttributeID lProfileExID, out string strCaption, out CaptionDataTypes lDataType)
        {
            // Suffix appended to the final caption when a description ID is remapped onto the
            // field it describes; it stays empty for every other ID.
            string secondaryCaption; // if user defined descriptions are there
            // Outside the try, so this exception propagates instead of becoming a false result.
            if (db == null)
                throw new ArgumentNullException("IManDatabase db", "Either pass in a valid IManDatabase or set the Database property");
            try
            {
                // Fetched once and reused for the second lookup after any remapping. If this
                // property or ItemByID throws, the outer catch returns false with an empty caption
                // and DataType_NOTHING.
                IManAttributeDefinitions iManAttrDef = db.AttributeDefinitions;
                secondaryCaption = string.Empty;
                strCaption = string.Empty;
                IManAttributeDefinition iManAttributeDefinition;

                // First pass: the database's own caption for the ID exactly as requested, before
                // any remapping.
                iManAttributeDefinition = iManAttrDef.ItemByID(lProfileExID);
                // A failure reading Caption, including on a null definition, only leaves the
                // caption empty, so the fallbacks below still run.
                try
                {
                    strCaption = iManAttributeDefinition.Caption;
                }
                catch (Exception)
                {

                }
                // A database caption wins outright, so the resource strings and view overrides
                // below apply only to IDs for which the database gives no caption. For example,
                // with ViewType set to WorkSpaceView, imProfileAuthor shows the database caption
                // when there is one and the owner caption only when there is not.
                if (!string.IsNullOrEmpty(strCaption))
                {
                    // Throws KeyNotFoundException for an ID missing from attributeIDs, which the
                    // outer catch turns into a false result.
                    lDataType = attributeIDs[lProfileExID];
                    return true;
                }

                #region Case Reserved
                // get the actual captions for reserved ids
                switch (lProfileExID)
                {
                    // Reserved IDs with no database caption get a fixed localized caption plus
                    // their mapped data type and return at once; they never reach the view
                    // overrides or the second database lookup.
                    case imProfileAttributeID.imProfileDocNum:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_DOCNUM;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileVersion:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_VERSION;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileDatabase:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_DATABASE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileCreateDate:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_CREATE_DATE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileEditDate:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_EDIT_DATE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileLastUser:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_USER;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileRetainDays:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_RETAIN_DAYS;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileSize:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_FILE_SIZE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileIndexable:
                    case imProfileAttributeID.imProfileDeclared:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_DECLARED;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileIsRelated:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_IS_RELATED;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileLocation:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_LOCATION;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileDefaultSecurity:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_DEFAULT_SECURITY;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileInUseBy:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_IN_USE_BY;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileNetNode:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_NET_NODE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileInUse:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_IN_USE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileCheckedOut:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_CHECKED_OUT;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileArchived:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_ARCHIVED;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileComment:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_COMMENT;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileEditTime:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_EDIT_TIME;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileExtension:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_EXTENSION;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileAccessTime:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_ACCESS_TIME;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileMarkedForArchive:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_MARKED_FOR_ARCHIVE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileEchoEnabled:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_ECHO_ENABLED;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileEditProfileTime:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_EDIT_PROFILE_TIME;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileCustom31:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_CUSTOM31;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileMessageUniqueID:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_MESSAGE_UNIQUE_ID;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    // The last-user and in-use-by description IDs are answered here directly by
                    // joining the base caption and the description word with one space. If the
                    // resources held "User" and "Description", the result would be "User
                    // Description"; the type is forced to text.
                    case imProfileAttributeID.imProfileLastUserDescription:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_USER;
                        strCaption += " " + secondaryCaption;
                        lDataType = CaptionDataTypes.DataType_BSTR;
                        return true;
                    case imProfileAttributeID.imProfileInUseByDescription:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_IN_USE_BY;
                        strCaption += " " + secondaryCaption;
                        lDataType = CaptionDataTypes.DataType_BSTR;
                        return true;
                    case imProfileAttributeID.imProfileFullText:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_FULL_TEXT;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileSubType:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_SUB_TYPE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileContainerID:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_CONTAINER_ID;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileIsExternal:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_IS_EXTERNAL;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileHasAttachment:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_HAS_ATTACHMENT;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileExternalAsNormal:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_EXTERNAL_AS_NORMAL;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileProjectItemSid:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_PROJECT_ITEM_SID;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileProjectItemParentSid:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_PROJECT_ITEM_PARENT_SID;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileCheckoutPath:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_CHECKOUT_PATH;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileCheckoutDueDate:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_CHECKOUT_DUE_DATE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileCheckoutComments:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_CHECKOUT_COMMENTS;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileCheckoutWhen:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_CHECKOUT_WHEN;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    case imProfileAttributeID.imProfileQuickRetrieve:
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_QUICK_RETRIEVE;
                        lDataType = attributeIDs[lProfileExID];
                        return true;

                    #region Description fields, mapped onto the field they describe
                    // Custom-field description IDs do not return here. They record the description
                    // suffix, replace the ID with that of the field they describe, and fall
                    // through to the view overrides and the second database lookup, which builds
                    // the field caption followed by a space and the suffix.
                    case imProfileAttributeID.imProfileCustom1Description:
                    case imProfileAttributeID.imProfileCustom2Description:
                    case imProfileAttributeID.imProfileCustom3Description:
                    case imProfileAttributeID.imProfileCustom4Description:
                    case imProfileAttributeID.imProfileCustom5Description:
                    case imProfileAttributeID.imProfileCustom6Description:
                    case imProfileAttributeID.imProfileCustom7Description:
                    case imProfileAttributeID.imProfileCustom8Description:
                    case imProfileAttributeID.imProfileCustom9Description:
                    case imProfileAttributeID.imProfileCustom10Description:
                    case imProfileAttributeID.imProfileCustom11Description:
                    case imProfileAttributeID.imProfileCustom12Description:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        // Subtracts 35 from the numeric ID, e.g. a value of 61 becomes 25 + (61 -
                        // 60) = 26. Every later lookup uses the resulting ID, so the result
                        // depends on the numeric values of the description members and of the
                        // fields they describe.
                        lProfileExID = (imProfileAttributeID)(25 + ((int)lProfileExID - 60));
                        break;
                    // Custom29 and Custom30 descriptions and the named descriptions below are
                    // remapped by name rather than by arithmetic.
                    case imProfileAttributeID.imProfileCustom29Description:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        lProfileExID = imProfileAttributeID.imProfileCustom29;
                        break;
                    case imProfileAttributeID.imProfileCustom30Description:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        lProfileExID = imProfileAttributeID.imProfileCustom30;
                        break;
                    // In WorkSpaceView this remap means imProfileAuthorDescription, once it
                    // reaches the owner override below, gets the owner caption with no description
                    // suffix.
                    case imProfileAttributeID.imProfileAuthorDescription:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        lProfileExID = imProfileAttributeID.imProfileAuthor;
                        break;
                    case imProfileAttributeID.imProfileOperatorDescription:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        lProfileExID = imProfileAttributeID.imProfileOperator;
                        break;
                    case imProfileAttributeID.imProfileTypeDescription:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        lProfileExID = imProfileAttributeID.imProfileType;
                        break;
                    case imProfileAttributeID.imProfileClassDescription:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        lProfileExID = imProfileAttributeID.imProfileClass;
                        break;
                    case imProfileAttributeID.imProfileSubClassDescription:
                        secondaryCaption = WSSearchCommonLocalizableResources.IDS_STRING_DESCRIPTION;
                        lProfileExID = imProfileAttributeID.imProfileSubClass;
                        break;
                    #endregion
                }
                #endregion

                // Reached only when the database had no caption for the requested ID and the
                // switch did not return; the ID may have been remapped above. The other view types
                // go straight to the second database lookup.
                if (_viewType == ViewTypes.WorkSpaceView)
                {
                    if (lProfileExID == imProfileAttributeID.imProfileAuthor)
                    {
                        // For a remapped author description ID, this returns before the database
                        // is asked for the author's own caption.
                        strCaption = WSSearchCommonLocalizableResources.IDS_STRING_OWNER;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    }
                }
                else if (_viewType == ViewTypes.EmailView)
                {
                    // TryGetValue sets the out value to null when the key is absent, hence the
                    // null test as well as the empty test.
                    string sEmailCaption = "";
                    // Keys are those written by initEmailViewFieldMapping. For example,
                    // imProfileDescription gives the subject caption, and Custom13 gives the From
                    // caption unless the registry moved From elsewhere.
                    emailViewFieldMapping.TryGetValue(lProfileExID, out sEmailCaption);
                    if (sEmailCaption != null && sEmailCaption != string.Empty)
                    {
                        strCaption = sEmailCaption;
                        lDataType = attributeIDs[lProfileExID];
                        return true;
                    }
                }

                // Second pass with the possibly remapped ID; for an ID that was not remapped this
                // repeats the first query.
                iManAttributeDefinition = iManAttrDef.ItemByID(lProfileExID);
                try
                {
                    strCaption = iManAttributeDefinition.Caption;
                }
                catch (Exception)
                {

                }

                // The caption is still empty here unless this second read succeeded, because every
                // switch case that sets it also returns.
                if (!string.IsNullOrEmpty(strCaption))
                {
                    // Description IDs always end up typed as text, even when the described field
                    // holds dates or integers. For example, imProfileTypeDescription with a
                    // database caption "Type" for imProfileType yields "Type", a space and the
                    // description word.
                    if (!string.IsNullOrEmpty(secondaryCaption))
                    {
                        strCaption += " " + secondaryCaption;
                        lDataType = CaptionDataTypes.DataType_BSTR;
                    }
                    else
                    {
                        // Type of the ID as finally used; for an ID that was not remapped this is
                        // the requested ID's own type.
                        lDataType = attributeIDs[lProfileExID];
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure ends here with an empty caption and DataType_NOTHING: an ID missing
                // from the type map, or the definitions collection or ItemByID throwing.
                strCaption = string.Empty;
                lDataType = CaptionDataTypes.DataType_NOTHING;
                return false;

            }
            // Reached when neither database pass nor any fallback produced a caption; the caption
            // is empty at this point.
            lDataType = CaptionDataTypes.DataType_NOTHING;
            return false;
        }


        #endregion

        #region Initialize Email View Mappings
        /// <summary>
        /// Builds the EmailView caption map. It sets fixed captions for the six email fields and
        /// maps Description to the subject caption. It then makes one registry read per field to
        /// choose which custom slot shows that field's caption.
        /// </summary>
        private static void initEmailViewFieldMapping()
        {
            // One try covers every read, so an exception from any read abandons the remaining
            // reads without loading their defaults, leaving those fields with no EmailView caption
            // at all.
            try
            {                
                // The same literal names are appended to the registry path below and used as
                // lookup keys in LoadDefaultValues, so they must stay in step.
                emailFieldsMap["From"] = WSSearchCommonLocalizableResources.IDS_STRING_EMAIL_FROM;
                emailFieldsMap["To"] = WSSearchCommonLocalizableResources.IDS_STRING_EMAIL_TO;
                emailFieldsMap["CC"] = WSSearchCommonLocalizableResources.IDS_STRING_EMAIL_CC;
                emailFieldsMap["BCC"] = WSSearchCommonLocalizableResources.IDS_STRING_EMAIL_BCC;
                emailFieldsMap["Send Time"] = WSSearchCommonLocalizableResources.IDS_STRING_EMAIL_SENT;
                emailFieldsMap["Receive Time"] = WSSearchCommonLocalizableResources.IDS_STRING_EMAIL_RECEIVED;

                // Subject is mapped regardless of the registry contents.
                emailViewFieldMapping[imProfileAttributeID.imProfileDescription] = WSSearchCommonLocalizableResources.IDS_STRING_EMAIL_SUBJECT;

                // One reader instance serves all six reads.
                RenreDex.IRegReadWrapper oRead = new RenreDex.ReadRegCustomClass();
                int nVal;


                // The accepted range 13 to 16 targets Custom13 to 16. A value outside it, e.g. 20,
                // is ignored and From goes to Custom13 through LoadDefaultValues. The 13u passed
                // here is the same slot that fallback uses.
                nVal = (int)oRead.QueryDWORDValue(KEY_REL_MAILSITE_CUSTFIELDSMAP + "From", 13u);
                if (nVal >= 13 && nVal <= 16)
                {
                    emailViewFieldMapping[GetAttributIdFromValId(nVal)] = emailFieldsMap["From"];
                }
                else
                {
                    LoadDefaultValues(("13"));
                }

                // Same pattern for To, with the range 13 to 16 and the fallback slot Custom14.
                nVal = (int)oRead.QueryDWORDValue(KEY_REL_MAILSITE_CUSTFIELDSMAP + "To", 14u);
                if (nVal >= 13 && nVal <= 16)
                {
                    emailViewFieldMapping[GetAttributIdFromValId(nVal)] = emailFieldsMap["To"];
                }
                else
                {
                    LoadDefaultValues(("14"));
                }

                // CC follows the same pattern with fallback Custom15. Duplicate slots overwrite:
                // if CC is set to 13 it replaces the From caption on Custom13, because it is
                // written later.
                nVal = (int)oRead.QueryDWORDValue(KEY_REL_MAILSITE_CUSTFIELDSMAP + "CC", 15u);
                if (nVal >= 13 && nVal <= 16)
                {
                    emailViewFieldMapping[GetAttributIdFromValId(nVal)] = emailFieldsMap["CC"];
                }
                else
                {
                    LoadDefaultValues(("15"));
                }

                // BCC uses fallback Custom16 and, being the last address field read, wins any slot
                // it shares with From, To or CC.
                nVal = (int)oRead.QueryDWORDValue(KEY_REL_MAILSITE_CUSTFIELDSMAP + "BCC", 16u);
                if (nVal >= 13 && nVal <= 16)
                {
                    emailViewFieldMapping[GetAttributIdFromValId(nVal)] = emailFieldsMap["BCC"];
                }
                else
                {
                    LoadDefaultValues(("16"));
                }


                // Time fields accept only 21 to 24, the date-typed slots. Send Time falls back to
                // Custom21.
                nVal = (int)oRead.QueryDWORDValue(KEY_REL_MAILSITE_CUSTFIELDSMAP + "Send Time", 21u);
                if (nVal >= 21 && nVal <= 24)
                {
                    emailViewFieldMapping[GetAttributIdFromValId(nVal)] = emailFieldsMap["Send Time"];
                }
                else
                {
                    LoadDefaultValues(("21"));
                }

                // Receive Time falls back to Custom22 and overwrites Send Time if both point at
                // the same slot.
                nVal = (int)oRead.QueryDWORDValue(KEY_REL_MAILSITE_CUSTFIELDSMAP + "Receive Time", 22u);
                if (nVal >= 21 && nVal <= 24)
                {
                    emailViewFieldMapping[GetAttributIdFromValId(nVal)] = emailFieldsMap["Receive Time"];
                }
                else
                {
                    LoadDefaultValues(("22"));
                }
            }
            catch (Exception)
            {

            }

        }



        /// <summary>
        /// Appends the eight accepted slot numbers, as strings, to the caller's list. The list is
        /// not cleared first, so calling it twice yields sixteen entries; ArrayList.Add throws on a
        /// fixed-size or read-only list.
        /// </summary>
        private static void LoadRequiredValues(ArrayList listShouldContain)
        {
            listShouldContain.Add("13");
            listShouldContain.Add("14");
            listShouldContain.Add("15");
            listShouldContain.Add("16");
            listShouldContain.Add("21");
            listShouldContain.Add("22");
            listShouldContain.Add("23");
            listShouldContain.Add("24");
        }

        /// <summary>
        /// Writes the fixed slot for one email field, keyed by the slot number as text. "23", "24"
        /// and any other string leave the map unchanged. The try matters only if emailFieldsMap
        /// lacked the field name, and initEmailViewFieldMapping fills it before any call.
        /// </summary>
        private static void LoadDefaultValues(string strVal)
        {
            try
            {
                switch (strVal)
                {
                    case "13":
                        {
                            emailViewFieldMapping[imProfileAttributeID.imProfileCustom13] = emailFieldsMap["From"];
                            break;
                        }
                    case "14":
                        {
                            emailViewFieldMapping[imProfileAttributeID.imProfileCustom14] = emailFieldsMap["To"];
                            break;
                        }
                    case "15":
                        {
                            emailViewFieldMapping[imProfileAttributeID.imProfileCustom15] = emailFieldsMap["CC"];
                            break;
                        }
                    case "16":
                        {
                            emailViewFieldMapping[imProfileAttributeID.imProfileCustom16] = emailFieldsMap["BCC"];
                            break;
                        }
                    case "21":
                        {
                            emailViewFieldMapping[imProfileAttributeID.imProfileCustom21] = emailFieldsMap["Send Time"];
                            break;
                        }
                    case "22":
                        {
                            emailViewFieldMapping[imProfileAttributeID.imProfileCustom22] = emailFieldsMap["Receive Time"];
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Converts an accepted registry slot number to its custom attribute ID. Numbers outside 13
        /// to 16 and 21 to 24 keep the initial value, so 17 returns Custom13; the callers here pass
        /// only range-checked values.
        /// </summary>
        static private imProfileAttributeID GetAttributIdFromValId(int valID)
        {
            imProfileAttributeID retVal = imProfileAttributeID.imProfileCustom13;
            try
            {
                //13 16, 21 24
                switch (valID)
                {
                    case (13):
                        {
                            retVal = imProfileAttributeID.imProfileCustom13;
                            break;
                        }
                    case (14):
                        {
                            retVal = imProfileAttributeID.imProfileCustom14;
                            break;
                        }
                    case (15):
                        {
                            retVal = imProfileAttributeID.imProfileCustom15;
                            break;
                        }
                    case (16):
                        {
                            retVal = imProfileAttributeID.imProfileCustom16;
                            break;
                        }
                    case (21):
                        {
                            retVal = imProfileAttributeID.imProfileCustom21;
                            break;
                        }
                    case (22):
                        {
                            retVal = imProfileAttributeID.imProfileCustom22;
                            break;
                        }
                    case (23):
                        {
                            retVal = imProfileAttributeID.imProfileCustom23;
                            break;
                        }
                    case (24):
                        {
                            retVal = imProfileAttributeID.imProfileCustom24;
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }
            return retVal;
        }
        #endregion

        #region Get the DataType corresponding to the Captions
        /// <summary>Returns datatype of the corresponding column associated with the imProfileAttributeID </summary>
        /// <param name="id">id for the column whose type has to be retrieved</param>
        /// <returns>One of CaptionDataTypes enums</returns>
        public static CaptionDataTypes GetAttributeDataType(imProfileAttributeID id)
        {
            // Reads the shared type map directly, so an ID not listed in initMaps throws
            // KeyNotFoundException rather than returning DataType_NOTHING.
            return attributeIDs[id];
        }

        #endregion
    }
}

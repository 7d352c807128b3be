/*
 * Holds a document's or workspace's profile as a Hashtable of attribute values keyed by
 * imProfileAttributeID. It converts that table to and from the offsite DORVIZO_DOCMASTER and
 * DORVIZO_CHECKOUT records. SetTo loads a record into the table. InternalSetField checks and
 * normalises caller values before storing them. PopulateOffsiteDocument writes the table back into
 * the record, and hasProfileChanged compares that record with the stored row.
 * SetOffsiteDocumentProfile fills a record straight from an online IManDocument. Reads come raw
 * through InternalGetValueByID, or as rebuilt objects such as users, types and custom attributes
 * through InternalGetFieldByID. Profiles are found in the DMS cache under the owner's moniker
 * followed by "!Profile:".
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.WorkSite.weldaVo;
namespace Com.Jaldenex.MobileMode
{
    /// <summary>An M9 Profile object.</summary>
	[ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
	[Serializable]
	public partial class Profile : IManObjectBase, Interfaces.IOSProfile, IManProfile
	{
        /// <summary>
        /// Read-only access to the offsite record that SetTo or PopulateOffsiteDocument last
        /// assigned. It is null until one of them has run. Edits made through InternalSetField
        /// reach this record only when PopulateOffsiteDocument copies the table into it.
        /// </summary>
        internal DORVIZO_DOCMASTER InternalOffsiteDocument
        {
            get { return m_OffsiteDocument; }
        }

        /// <summary>
        /// Checkout record paired with the offsite record. SetTo can set it to null.
        /// PopulateOffsiteDocument and the imPADefaultPath branch of InternalSetField create a
        /// blank one through getNewCheckoutInfo when it is null.
        /// </summary>
        internal DORVIZO_CHECKOUT InternalCheckoutInfo
        {
            get { return m_CheckoutInfo; }
            set { m_CheckoutInfo = value; }
        }

        /// <summary>
        /// Copy the given profile (thus updating this one), but not the
        /// DocNum or Version.
        /// </summary>
        internal void CopyFrom(Profile rhs)
        {
            // The document number and version are saved before the table is replaced, because the
            // clone from rhs would otherwise bring in rhs's identity.
            object DocNum = m_Columns[imProfileAttributeID.imPADocID];
            object Version = m_Columns[imProfileAttributeID.imPAVersion];
            // Hashtable.Clone makes a shallow copy. The two profiles then have separate key slots,
            // so later InternalSetFieldByID calls on one do not touch the other. Stored objects
            // that are reference types are still shared.
            m_Columns = (Hashtable) rhs.m_Columns.Clone();
            // The saved values are written back even when they were null. A profile that had no
            // number or version therefore ends with null entries, not rhs's values.
            m_Columns[imProfileAttributeID.imPADocID] = DocNum;
            m_Columns[imProfileAttributeID.imPAVersion] = Version;
        }

		/// <summary>[Internal] Reload a profile.</summary>
		public void InternalRefresh()
		{
			// DOCNUM is a double on the record and is turned into an int through its string form.
			// A whole value such as 1234.0 prints as "1234" and parses. A fractional value such as
			// 12.5 prints as "12.5" and makes int.Parse throw FormatException.
			int DocNum = int.Parse(m_OffsiteDocument.DOCNUM.ToString());
			int Version = m_OffsiteDocument.VERSION;
			DORVIZO_DOCMASTER OffsiteDocument = null;
			// Re-reads the row from the local offsite database, looked up by database name, number
			// and version. The profile is left as it is when the row is missing.
			OffsiteDocument = ImanDbUtils.getProfile(InternalDatabase.Name, DocNum, Version);
			DORVIZO_CHECKOUT MyCheckoutInfo = null;
			// Checkout details are fetched only when the fresh row's CHECKEDOUT is exactly "Y",
			// which is a case-sensitive test here. Otherwise SetTo receives null and clears
			// m_CheckoutInfo.
			if (OffsiteDocument != null && OffsiteDocument.CHECKEDOUT == "Y")
			{
				MyCheckoutInfo = ImanDbUtils.getCheckoutInfo(InternalDatabase.Name, DocNum, Version);
			}
			if (!(OffsiteDocument == null))
			{
				// The work-list time passed is null, so SetTo leaves any stored
				// imPAImanFilesDateTime unchanged.
				SetTo(OffsiteDocument, MyCheckoutInfo, null);
			}
		}

		/// <summary>
		/// Wraps m_EffectiveAccess. SetTo fills it by parsing EFFECTIVE_SECURITY.
		/// PopulateOffsiteDocument casts the number to imAccessRight and turns it back into a digit
		/// string through CrackEffectiveSecurity.
		/// </summary>
		internal EffectiveAccess EffectiveAccess
		{
			get
			{
				return m_EffectiveAccess;
			}
			set
			{
				m_EffectiveAccess = value;
			}
		}

		/// <summary>Return the original edit date (at the time of check-in).</summary>
		public DateTime OriginalEditDate
		{
			get
			{
				AssertInitialized();
				DateTime? tempVar = m_OriginalEditDate;
				// m_OriginalEditDate comes from OFFSITE_EDITWHEN in SetTo. If it was never
				// captured, the getter returns default(DateTime), midnight of year 1, rather than
				// null.
				return tempVar != null ? (DateTime) tempVar : new DateTime();
			}
		}

		/// <summary>Return the database-unique moniker for this profile given
		/// its document.</summary>
		/// <param name="doc">The document to return the profile for.</param>
		/// <returns>The database-unique moniker that will find this profile in the
		/// database cache.</returns>
		public static string GetMonikerFor(Document doc)
		{
			// The key is the document's moniker followed by the literal "!Profile:". For a
			// document moniker "D1" the key is "D1!Profile:". The key depends only on the owner's
			// moniker string.
			StringBuilder str_buf = new StringBuilder();
			str_buf.AppendFormat("{0}!Profile:", doc.Monikered.Moniker);
			return str_buf.ToString();
		}

		/// <summary>Return the database-unique moniker for this profile given
		/// its workspace.</summary>
		/// <param name="workspace">The workspace to return the profile for.
		/// </param>
		/// <returns>The database-unique moniker that will find this profile in the
		/// database cache.</returns>
		public static string GetMonikerFor(WorkspaceCoclass workspace)
		{
			// Builds the same "<moniker>!Profile:" form as the document overload, here from the
			// workspace's moniker.
			StringBuilder str_buf = new StringBuilder();
			str_buf.AppendFormat("{0}!Profile:", workspace.Monikered.Moniker);
			return str_buf.ToString();
		}

		/// <summary> Get the profile for a document from the database cache.
		/// </summary>
		/// <param name="doc">The document to return the profile for.</param>
		/// <returns>The <see cref="Profile">Profile</see> of the document.</returns>
		public static Profile GetFor(Document doc)
		{
			string moniker = GetMonikerFor(doc);
			// The cache result is cast directly. A null result passes through the cast, but an
			// object of another type stored under this key makes the cast throw
			// InvalidCastException.
			Profile profile = (Profile) doc.Databased.DMS.Cache.Request(moniker);
			if (profile == null)
			{
				// On a cache miss a new Profile is built from the document. This method does not
				// add it to the cache itself.
				profile = new Profile(doc);
			}
			return profile;
		}

		/// <summary> Get the profile for a workspace from the database cache.
		/// </summary>
		/// <param name="workspace">The workspace to return the profile for.
		/// </param>
		/// <returns>The <see cref="Profile">Profile</see> of the document.</returns>
		public static Profile GetFor(WorkspaceCoclass workspace)
		{
			string moniker = GetMonikerFor(workspace);
			// Same cache lookup as the document overload. The key is built from the workspace
			// moniker.
			Profile profile = (Profile) workspace.Databased.DMS.Cache.Request(moniker);
			if (profile == null)
			{
				// On a miss a new Profile is constructed from the workspace, and this method does
				// not place it in the cache.
				profile = new Profile(workspace);
			}
			return profile;
		}

		/// <summary>[Internal] Retrieve the database containing this session information.
		/// </summary>
		public Com.Jaldenex.MobileMode.Database InternalDatabase
		{
			get
			{
				// Resolves through m_Databased, so it needs that link to be set. hasProfileChanged
				// checks m_Databased and its Database for null before using them.
				return m_Databased.Database;
			}
		}

		/// <summary>
		/// [Internal] Set the value of an attribute by number.</summary>
		/// <param name="index">The attribute number to set.</param>
		/// <param name="val">New field value.</param>
		public void InternalSetFieldByID(imProfileAttributeID index, object val)
		{
			// Raw store with no type check or conversion, unlike InternalSetField. The Hashtable
			// indexer adds or replaces the entry. Passing null keeps the key with a null value.
			m_Columns[index] = val;
		}

		/// <summary>[Internal] Get a primitive field by ID.</summary>
		/// <param name="index">The field index.</param>
		/// <returns>The field value.</returns>
		public object InternalGetValueByID(imProfileAttributeID index)
		{
			// The extension is not read from the table but through InternalExtension. That
			// property may fill it from the document type when it is empty. Any other key that was
			// never set returns null.
			if (index == imProfileAttributeID.imPAExtension)
				return this.InternalExtension;
			return m_Columns[index];
		}
		private partial class AttrMapEntry
		{
			/// <summary>
			/// Pairs a field number with two StringToObject converters: ObjectConverter produces
			/// the object form and ValueConverter the value form.
			/// </summary>
			public AttrMapEntry(int field, StringToObject oconverter, StringToObject valconverter)
			{
				FieldNumber = field;
				ObjectConverter = oconverter;
				ValueConverter = valconverter;
			}
		}

        /// <summary>
        /// Static constructor. It runs once, before the first use of Profile, and builds the shared
        /// s_Type descriptor for im_profile.
        /// </summary>
        static Profile()
		{
			s_Type = new IManObjectTypeClass(imObjectType.im_profile);
        }

        /// <summary>
        /// Maps an access right to the digit string stored in EFFECTIVE_SECURITY: Read "0", Update
        /// "1", Write "2", Delete "3". Any other value also gives "3". SetTo parses the digit back
        /// with Int32.Parse and casts it to EffectiveAccess. For example, imARWrite gives "2",
        /// which becomes (EffectiveAccess)2.
        /// </summary>
        internal static string CrackEffectiveSecurity(imAccessRight sec)
		{
			// The initial "0" is always replaced, because every case, including default, assigns
			// retVal.
			string retVal = "0";
			switch (sec)
			{
				case imAccessRight.imARDelete:
					retVal = "3";
					break;
				case imAccessRight.imARRead:
					retVal = "0";
					break;
				case imAccessRight.imARUpdate:
					retVal = "1";
					break;
				case imAccessRight.imARWrite:
					retVal = "2";
					break;
				default:
					retVal = "3";
					break;
			}
            return retVal;
		}

        /// <summary>
        /// weldaVo 8.3 introduced a change to weldaVo APIs to get document profile
        /// field values that were marked as inherited and are not saved yet. Systems
        /// dates aren't saved on document profile yet so we need this override to 
        /// preserve earlier functionality
        /// </summary>
        public static bool UseSystemDates(Database database)
        {
            // Starts as true. A missing property, or a CollectionException from the lookup, leaves
            // system dates on.
            bool retVal = true;
            try
            {
                // The named property is looked up in the session's configuration on every call.
                // Nothing is cached, so a change to the setting takes effect on the next call.
                AdditionalPropertySettings property = database.InternalSession.InternalConfigurationData.AdditionalProperties.ItemByName("Use System Dates");
                if (property != null)
                {
                    // Case-insensitive because of ToUpper: "y" and "Y" give true, and any other
                    // text, including an empty string, gives false. A null Value throws
                    // NullReferenceException, which the CollectionException handler does not
                    // catch.
                    retVal = property.Value.ToUpper() == "Y";
                }
            }
            catch (CollectionException)
            {
            }
            return retVal;
        }

        /// <summary>
        /// Copies an online document's attributes into a caller's offsite record and checkout
        /// record, overwriting fields in place. Booleans become "Y" or "N". Strings pass through
        /// StringifyString, so null becomes an empty string. User and type names are upper-cased.
        /// </summary>
        public static void SetOffsiteDocumentProfile(Database database, DORVIZO_DOCMASTER offsiteDocument, DORVIZO_CHECKOUT checkoutInfo, IManDocument onlineDocument)
        {
            if (offsiteDocument.EDITWHEN == null)
            {
                offsiteDocument.EDITWHEN = null;
            }
            if (offsiteDocument.OFFSITE_EDITWHEN == null)
            {
                offsiteDocument.OFFSITE_EDITWHEN = null;
            }
            if (offsiteDocument.OFFSITE_EDITPROFILEWHEN == null)
            {
                offsiteDocument.OFFSITE_EDITPROFILEWHEN = null;
            }
            if (offsiteDocument.ENTRYWHEN == null)
            {
                offsiteDocument.ENTRYWHEN = null;
            }
            if (offsiteDocument.EDITPROFILEWHEN == null)
            {
                offsiteDocument.EDITPROFILEWHEN = null;
            }
            if (offsiteDocument.FILEEDITWHEN == null)
            {
                offsiteDocument.FILEEDITWHEN = null;
            }
            if (offsiteDocument.FILEENTRYWHEN == null)
            {
                offsiteDocument.FILEENTRYWHEN = null;
            }
            if (checkoutInfo == null)
            {
                // A blank checkout record is created when none is given. The block below therefore
                // always has a record to fill.
                checkoutInfo = getNewCheckoutInfo();
            }
            if (checkoutInfo != null)
            {
                checkoutInfo.DOCNUM = Convert.ToDouble(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPADocID));
                checkoutInfo.VERSION = Convert.ToInt32(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAVersion));
                checkoutInfo.CHECKOUT_DIR = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPADefaultPath));
                // A record freshly taken from the online document starts as not modified offline
                // and not ignored during sync.
                checkoutInfo.MODIFIED_OFFLINE = "N";
                checkoutInfo.IGNORE_DURING_SYNC = "N";
                // Checkout time, comment, due date and location are copied only while the document
                // is checked out. For a document that is not checked out, a reused record keeps
                // whatever values it had.
                if (onlineDocument.CheckedOut)
                {
                    // Convert.ToDateTime returns DateTime.MinValue for a null object, so a missing
                    // checkout or due time is stored as that value.
                    checkoutInfo.CHECKOUTWHEN = Convert.ToDateTime(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACheckOutDateTime));
                    checkoutInfo.COMMENTS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACheckOutComment));
                    checkoutInfo.DUEWHEN = Convert.ToDateTime(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACheckOutDueDate));
                    checkoutInfo.LOCATION = StringifyString(onlineDocument.CheckoutLocation);
                }
            }
            // A direct unboxing cast. A null attribute throws NullReferenceException, and a
            // non-bool value throws InvalidCastException. The same holds for the custom and flag
            // booleans further down.
            offsiteDocument.CHECKEDOUT = (bool)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACheckedOut) ? "Y" : "N";
            offsiteDocument.DOCLOC = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPALocation));
            StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPALocation));
            // StringifyString turns null into an empty string first, so ToUpper never sees null.
            // The name is stored upper-cased.
            offsiteDocument.INUSEBY = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAInUseBy)).ToUpper();
            // Stores the digit form of the access right, as produced by CrackEffectiveSecurity.
            offsiteDocument.EFFECTIVE_SECURITY = CrackEffectiveSecurity(onlineDocument.EffectiveAccess);
            offsiteDocument.DOCNUM = Convert.ToDouble(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPADocID));
            offsiteDocument.VERSION = Convert.ToInt32(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAVersion));
            DatabaseAdditionalProperties DatabaseProperties = database.InternalConfigurationData;
            for (int i = 0; i < DatabaseProperties.Count; i++)
            {
                DatabaseAdditionalProperty property = DatabaseProperties.InternalItemByIndex(i + 1);
                string PropertyName = property.InternalName;
                string PropertyValue = property.InternalValue;
            }
            bool UseSystemDates = Profile.UseSystemDates(database);
            // The profile-edit, edit, file-saved, file-edited and creation times are read as
            // nullable values, so a null attribute stays null.
            DateTime? PropertyDate = (DateTime?)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAEditProfileDateTime);
            DateTime? EditDate = (DateTime?)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAEditDateTime);
            DateTime? FileSaved = (DateTime?)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAFileDateTime);
            DateTime? FileEdited = (DateTime?)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAFileEditDateTime);
            DateTime? InitDate = (DateTime?)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACreationDateTime);
            // imPAEditDate and imPAEditTime are cast to non-nullable DateTime, so a null value for
            // either throws. fullCreation takes the year, month and day from the first and the
            // hour, minute and second from the second, and drops milliseconds.
            DateTime CreationDate = (DateTime)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAEditDate);
            DateTime CreationTime = (DateTime)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAEditTime);
            DateTime fullCreation = new DateTime(CreationDate.Year, CreationDate.Month, CreationDate.Day, CreationTime.Hour, CreationTime.Minute, CreationTime.Second);
            DateTime? EntryWhen = InitDate;
            // The OFFSITE_ times keep a value already present when the online object is a
            // Document. For any other IManDocument they are always overwritten. SetTo later
            // captures these into the m_Original fields, which PopulateOffsiteDocument writes
            // back.
            if (offsiteDocument.OFFSITE_EDITWHEN == null || !(onlineDocument is Document))
            {
                offsiteDocument.OFFSITE_EDITWHEN = EditDate;
            }
            if (offsiteDocument.OFFSITE_ENTRYWHEN == null || !(onlineDocument is Document))
            {
                offsiteDocument.OFFSITE_ENTRYWHEN = EntryWhen;
            }
            if (offsiteDocument.OFFSITE_EDITPROFILEWHEN == null || !(onlineDocument is Document))
            {
                offsiteDocument.OFFSITE_EDITPROFILEWHEN = PropertyDate;
            }
            // The plain edit, entry and profile-edit times are always replaced with the current
            // online values, whatever the OFFSITE_ fields hold.
            offsiteDocument.EDITWHEN = EditDate;
            offsiteDocument.ENTRYWHEN = EntryWhen;
            offsiteDocument.EDITPROFILEWHEN = PropertyDate;
            offsiteDocument.FILEENTRYWHEN = FileSaved;
            offsiteDocument.FILEEDITWHEN = FileEdited;
            // The extension comes from the document's Extension property, not from a profile
            // attribute.
            offsiteDocument.APP_EXTENSION = onlineDocument.Extension;
            offsiteDocument.DOCNAME = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAName));
            // TYPE is taken from the sub-type attribute and T_ALIAS from the type attribute. SetTo
            // maps TYPE back to imPASubType and T_ALIAS back to imPAType, so a round trip returns
            // each value to its own slot.
            offsiteDocument.TYPE = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPASubType)).ToUpper();
            offsiteDocument.T_ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAType)).ToUpper();
            offsiteDocument.C_ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAClass)).ToUpper();
            // DoublifyDouble returns a nullable double that is cast to double here. A null size
            // therefore throws InvalidOperationException.
            offsiteDocument.DOCSIZE = (double)(Profile.DoublifyDouble(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPASize)));
            offsiteDocument.COMMENTS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAComment));
            offsiteDocument.AUTHOR = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAAuthor)).ToUpper();
            offsiteDocument.OPERATOR = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAOperator)).ToUpper();
            // ALIAS is copied without a case change, while the author, operator, class, sub-class,
            // type and in-use names around it are upper-cased.
            offsiteDocument.ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAID));
            // SUBCLASS_ALIAS is upper-cased here. PopulateOffsiteDocument stores it as it stands
            // in the table.
            offsiteDocument.SUBCLASS_ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPASubClass)).ToUpper();
            // The sixteen numbered custom fields and custom strings 29 to 31 are copied as plain
            // strings, with no case change.
            offsiteDocument.C1ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber1));
            offsiteDocument.C2ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber2));
            offsiteDocument.C3ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber3));
            offsiteDocument.C4ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber4));
            offsiteDocument.C5ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber5));
            offsiteDocument.C6ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber6));
            offsiteDocument.C7ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber7));
            offsiteDocument.C8ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber8));
            offsiteDocument.C9ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber9));
            offsiteDocument.C10ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber10));
            offsiteDocument.C11ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber11));
            offsiteDocument.C12ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber12));
            offsiteDocument.C13ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber13));
            offsiteDocument.C14ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber14));
            offsiteDocument.C15ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber15));
            offsiteDocument.C16ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSNumber16));
            offsiteDocument.C29ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSString29));
            offsiteDocument.C30ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSString30));
            offsiteDocument.C31ALIAS = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSString31));
            // The custom doubles are parsed from their string form. A null attribute stays null.
            offsiteDocument.CDBL1 = DoublifyDouble(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSDouble1));
            offsiteDocument.CDBL2 = DoublifyDouble(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSDouble2));
            offsiteDocument.CDBL3 = DoublifyDouble(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSDouble3));
            offsiteDocument.CDBL4 = DoublifyDouble(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSDouble4));
            offsiteDocument.CBOOL1 = (bool)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSBoolean1) ? "Y" : "N";
            offsiteDocument.CBOOL2 = (bool)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSBoolean2) ? "Y" : "N";
            offsiteDocument.CBOOL3 = (bool)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSBoolean3) ? "Y" : "N";
            offsiteDocument.CBOOL4 = (bool)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSBoolean4) ? "Y" : "N";
            // Unboxing to DateTime? lets a null attribute through as null. A value that is not a
            // DateTime throws InvalidCastException.
            offsiteDocument.CDATE1 = (DateTime?)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSDate1);
            offsiteDocument.CDATE2 = (DateTime?)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSDate2);
            offsiteDocument.CDATE3 = (DateTime?)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSDate3);
            offsiteDocument.CDATE4 = (DateTime?)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPACSDate4);
            offsiteDocument.MSG_ID = StringifyString(onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAMessageID));
            offsiteDocument.IS_EXTERNAL = (bool)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAIsExternal) ? "Y" : "N";
            offsiteDocument.HAS_ATTACHMENT = (bool)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAHasAttachment) ? "Y" : "N";
            offsiteDocument.EXTRNL_AS_NRML = (bool)onlineDocument.GetAttributeValueByID(imProfileAttributeID.imPAExternalAsNormal) ? "Y" : "N";
            // RETAIN comes from RetentionDays. SetTo stores RETAIN under imPAIndexFlags, and
            // PopulateOffsiteDocument reads it back from that slot.
            offsiteDocument.RETAIN = onlineDocument.RetentionDays;
            // The record is marked for normal synchronisation after every refresh from the online
            // document.
            offsiteDocument.IGNORE_DURING_SYNC = "N";
        }

        /// <summary>
        /// Returns a blank checkout record with number and version 0 and both flags "N". The
        /// directory, times, comments and location keep their type defaults.
        /// </summary>
        public static DORVIZO_CHECKOUT getNewCheckoutInfo()
        {
            return new DORVIZO_CHECKOUT
            {
                DOCNUM = 0,
                VERSION = 0,
                MODIFIED_OFFLINE = "N",
                IGNORE_DURING_SYNC = "N"
            };
        }

        /// <summary>
        /// Overwrites identity and directory and resets both flags to "N". Checkout time, comments,
        /// due date and location are left as they were.
        /// </summary>
        public static void setCheckoutInfo(DORVIZO_CHECKOUT checkoutInfo, double docnum, int version, string checkoutDir)
        {
            checkoutInfo.DOCNUM = docnum;
            checkoutInfo.VERSION = version;
            checkoutInfo.CHECKOUT_DIR = checkoutDir;
            checkoutInfo.MODIFIED_OFFLINE = "N";
            checkoutInfo.IGNORE_DURING_SYNC = "N";
        }

        /// <summary>
        /// Compares two offsite records field by field and returns true at the first difference.
        /// Two nulls, or operands for which == already holds, count as equal. A record compared
        /// with null counts as different.
        /// </summary>
        internal static bool areProfilesSubstantiallyDifferent(DORVIZO_DOCMASTER d1, DORVIZO_DOCMASTER d2)
        {
            if (d1 == d2)
                return false;
            if (d1 == null)
                return true;
            if (d2 == null)
                return true;
            // String fields use C# string equality, which is ordinal and case-sensitive: "abc" and
            // "ABC" differ, and so do null and "".
            if (d1.ALIAS != d2.ALIAS)
                return true;
            if (d1.APP_EXTENSION != d2.APP_EXTENSION)
                return true;
            if (d1.AUTHOR != d2.AUTHOR)
                return true;
            if (d1.C_ALIAS != d2.C_ALIAS)
                return true;
            if (d1.C10ALIAS != d2.C10ALIAS)
                return true;
            if (d1.C11ALIAS != d2.C11ALIAS)
                return true;
            if (d1.C12ALIAS != d2.C12ALIAS)
                return true;
            if (d1.C13ALIAS != d2.C13ALIAS)
                return true;
            if (d1.C14ALIAS != d2.C14ALIAS)
                return true;
            if (d1.C15ALIAS != d2.C15ALIAS)
                return true;
            if (d1.C16ALIAS != d2.C16ALIAS)
                return true;
            if (d1.C1ALIAS != d2.C1ALIAS)
                return true;
            if (d1.C29ALIAS != d2.C29ALIAS)
                return true;
            if (d1.C2ALIAS != d2.C2ALIAS)
                return true;
            if (d1.C30ALIAS != d2.C30ALIAS)
                return true;
            if (d1.C31ALIAS != d2.C31ALIAS)
                return true;
            if (d1.C3ALIAS != d2.C3ALIAS)
                return true;
            if (d1.C4ALIAS != d2.C4ALIAS)
                return true;
            if (d1.C5ALIAS != d2.C5ALIAS)
                return true;
            if (d1.C6ALIAS != d2.C6ALIAS)
                return true;
            if (d1.C7ALIAS != d2.C7ALIAS)
                return true;
            if (d1.C8ALIAS != d2.C8ALIAS)
                return true;
            if (d1.C9ALIAS != d2.C9ALIAS)
                return true;
            if (d1.CBOOL1 != d2.CBOOL1)
                return true;
            if (d1.CBOOL2 != d2.CBOOL2)
                return true;
            if (d1.CBOOL3 != d2.CBOOL3)
                return true;
            if (d1.CBOOL4 != d2.CBOOL4)
                return true;
            // The nullable dates and doubles are equal when both are null or both hold the same
            // value. Null against a value counts as a difference. A double holding NaN never
            // equals itself, so NaN always reports a difference.
            if (d1.CDATE1 != d2.CDATE1)
                return true;
            if (d1.CDATE2 != d2.CDATE2)
                return true;
            if (d1.CDATE3 != d2.CDATE3)
                return true;
            if (d1.CDATE4 != d2.CDATE4)
                return true;
            if (d1.CDBL1 != d2.CDBL1)
                return true;
            if (d1.CDBL2 != d2.CDBL2)
                return true;
            if (d1.CDBL3 != d2.CDBL3)
                return true;
            if (d1.CDBL4 != d2.CDBL4)
                return true;
            if (d1.CHECKEDOUT != d2.CHECKEDOUT)
                return true;
            if (d1.COMMENTS != d2.COMMENTS)
                return true;
            if (d1.DOCLOC != d2.DOCLOC)
                return true;
            if (d1.DOCNAME != d2.DOCNAME)
                return true;
            // DOCNUM is compared as a double and VERSION as an int.
            if (d1.DOCNUM != d2.DOCNUM)
                return true;
            if (d1.DOCSIZE != d2.DOCSIZE)
                return true;
            if (d1.EFFECTIVE_SECURITY != d2.EFFECTIVE_SECURITY)
                return true;
            if (d1.EXTRNL_AS_NRML != d2.EXTRNL_AS_NRML)
                return true;
            // Of the time fields, only FILEEDITWHEN and FILEENTRYWHEN are compared. EDITWHEN,
            // ENTRYWHEN, EDITPROFILEWHEN, the OFFSITE_ times and INDEXABLE play no part. As a
            // result, the current-time stamp that PopulateOffsiteDocument writes into EDITWHEN
            // does not by itself count as a change.
            if (d1.FILEEDITWHEN != d2.FILEEDITWHEN)
                return true;
            if (d1.FILEENTRYWHEN != d2.FILEENTRYWHEN)
                return true;
            if (d1.HAS_ATTACHMENT != d2.HAS_ATTACHMENT)
                return true;
            if (d1.IGNORE_DURING_SYNC != d2.IGNORE_DURING_SYNC)
                return true;
            if (d1.INUSEBY != d2.INUSEBY)
                return true;
            if (d1.IS_EXTERNAL != d2.IS_EXTERNAL)
                return true;
            if (d1.MSG_ID != d2.MSG_ID)
                return true;
            if (d1.OPERATOR != d2.OPERATOR)
                return true;
            if (d1.RETAIN != d2.RETAIN)
                return true;
            if (d1.SUBCLASS_ALIAS != d2.SUBCLASS_ALIAS)
                return true;
            if (d1.T_ALIAS != d2.T_ALIAS)
                return true;
            if (d1.TYPE != d2.TYPE)
                return true;
            if (d1.VERSION != d2.VERSION)
                return true;
            // Reached only when every compared field matched.
            return false;
        }

        /// <summary>
        /// Does the profile need to be uploaded?
        /// </summary>
        internal bool hasProfileChanged()
        {
            // Without an offsite record, a Databased link or a database there is nothing to
            // compare against, so the profile counts as unchanged.
            if (m_OffsiteDocument == null)
                return false;
            if (m_Databased == null)
                return false;
            if (m_Databased.Database == null)
                return false;
            // DOCNUM is cast to int, which drops any fraction. If no stored row is found,
            // getProfile's null makes the comparison report a change.
            DORVIZO_DOCMASTER diskProfile = ImanDbUtils.getProfile(m_Databased.Database.Name, (int)m_OffsiteDocument.DOCNUM, m_OffsiteDocument.VERSION);
            // Compares m_OffsiteDocument, not the attribute table. Edits made through
            // InternalSetField show up here only after PopulateOffsiteDocument has copied them
            // into the record.
            return areProfilesSubstantiallyDifferent(m_OffsiteDocument, diskProfile);
        }

        /// <summary>
        /// Writes the attribute table back into m_OffsiteDocument and m_CheckoutInfo, creating
        /// either one when it is null. The records are filled in place. Callers that kept
        /// references from SetTo therefore see the new values.
        /// </summary>
        internal void PopulateOffsiteDocument()
        {
            if (m_OffsiteDocument == null)
            {
                m_OffsiteDocument = new DORVIZO_DOCMASTER();
            }
            if (m_CheckoutInfo == null)
            {
                m_CheckoutInfo = getNewCheckoutInfo();
            }
            bool docCheckedOut = false;
            // A missing checked-out value counts as false. A value that is present must be a boxed
            // bool.
            if (InternalGetValueByID(imProfileAttributeID.imPACheckedOut) != null)
            {
                docCheckedOut = (bool)InternalGetValueByID(imProfileAttributeID.imPACheckedOut);
            }
            m_OffsiteDocument.CHECKEDOUT = docCheckedOut ? "Y" : "N";
            m_OffsiteDocument.DOCLOC = StringifyString(InternalGetValueByID(imProfileAttributeID.imPALocation));
            m_OffsiteDocument.INUSEBY = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAInUseBy)).ToUpper();
            // The stored access number is reinterpreted as imAccessRight and turned into a digit
            // string by CrackEffectiveSecurity. Values outside its four named cases become "3".
            m_OffsiteDocument.EFFECTIVE_SECURITY = CrackEffectiveSecurity((imAccessRight)m_EffectiveAccess);
            // Convert returns 0 for a null number or version, so a profile with no identity writes
            // 0 for both.
            m_OffsiteDocument.DOCNUM = Convert.ToDouble(InternalGetValueByID(imProfileAttributeID.imPADocID));
            m_OffsiteDocument.VERSION = Convert.ToInt32(InternalGetValueByID(imProfileAttributeID.imPAVersion));

            bool UseSystemDates = Profile.UseSystemDates(m_Databased.Database);
            DateTime? PropertyDate = (DateTime?)GetAttributeValueByID(imProfileAttributeID.imPACreationDateTime);
            DateTime? PropertyDate1 = (DateTime?)GetAttributeValueByID(imProfileAttributeID.imPAEditDateTime);
            // These reads go through GetAttributeValueByID, which asserts initialisation before
            // each read. Each cast throws InvalidCastException if the stored value is not a
            // DateTime.
            DateTime? FileSaved = (DateTime?)GetAttributeValueByID(imProfileAttributeID.imPAFileDateTime);
            DateTime? FileEdited = (DateTime?)GetAttributeValueByID(imProfileAttributeID.imPAFileEditDateTime);
            DateTime? InitDate = (DateTime?)GetAttributeValueByID(imProfileAttributeID.imPAEditProfileDateTime);
            DateTime EditDate = DateTime.Now;
            DateTime etime = DateTime.Now;

            // As offsite, we don't return anything for edit date or
            // edit profile date. The values in the database will
            // be server-computed. However, we should hang on to the
            // original dates that were passed in. When we synch,
            // if the edit dates are the same, we don't need to touch the
            // dates. If the edit dates are different, then the online edit
            // dates have been touched.
            m_OffsiteDocument.EDITWHEN = etime;
            // The OFFSITE_ times and ENTRYWHEN come from the m_Original fields that SetTo
            // captured, so they keep the values first loaded. If SetTo never captured one, the
            // nullable field is written as null.
            m_OffsiteDocument.OFFSITE_EDITWHEN = m_OriginalEditDate;
            m_OffsiteDocument.ENTRYWHEN = m_OriginalCreateDate;
            m_OffsiteDocument.OFFSITE_ENTRYWHEN = m_OriginalCreateDate;
            m_OffsiteDocument.OFFSITE_EDITPROFILEWHEN = m_OriginalEditProfileDate;
            // EDITWHEN and EDITPROFILEWHEN both get the same current local time from etime.
            m_OffsiteDocument.EDITPROFILEWHEN = etime;
            m_OffsiteDocument.FILEENTRYWHEN = FileSaved;
            m_OffsiteDocument.FILEEDITWHEN = FileEdited;
            // Read through InternalExtension. An empty stored extension therefore falls back to
            // the document type's application extension, when the type resolves.
            m_OffsiteDocument.APP_EXTENSION = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAExtension));
            m_OffsiteDocument.DOCNAME = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAName));
            // T_ALIAS comes from imPAType and TYPE from imPASubType, mirroring
            // SetOffsiteDocumentProfile and SetTo. Both are upper-cased.
            m_OffsiteDocument.T_ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAType)).ToUpper();
            m_OffsiteDocument.TYPE = StringifyString(InternalGetValueByID(imProfileAttributeID.imPASubType)).ToUpper();
            m_OffsiteDocument.C_ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAClass)).ToUpper();
            // SetTo stores the size as an int. DoublifyDouble parses it back through its string
            // form, so 2048 becomes 2048.0.
            m_OffsiteDocument.DOCSIZE = DoublifyDouble(InternalGetValueByID(imProfileAttributeID.imPASize));
            m_OffsiteDocument.COMMENTS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAComment));
            m_OffsiteDocument.AUTHOR = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAAuthor)).ToUpper();
            m_OffsiteDocument.OPERATOR = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAOperator)).ToUpper();
            m_OffsiteDocument.ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAID));
            // The sub-class name is not upper-cased here.
            m_OffsiteDocument.SUBCLASS_ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPASubClass));
            m_OffsiteDocument.C1ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber1));
            m_OffsiteDocument.C2ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber2));
            m_OffsiteDocument.C3ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber3));
            m_OffsiteDocument.C4ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber4));
            m_OffsiteDocument.C5ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber5));
            m_OffsiteDocument.C6ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber6));
            m_OffsiteDocument.C7ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber7));
            m_OffsiteDocument.C8ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber8));
            m_OffsiteDocument.C9ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber9));
            m_OffsiteDocument.C10ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber10));
            m_OffsiteDocument.C11ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber11));
            m_OffsiteDocument.C12ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber12));
            m_OffsiteDocument.C13ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber13));
            m_OffsiteDocument.C14ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber14));
            m_OffsiteDocument.C15ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber15));
            m_OffsiteDocument.C16ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSNumber16));
            m_OffsiteDocument.C29ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSString29));
            m_OffsiteDocument.C30ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSString30));
            m_OffsiteDocument.C31ALIAS = StringifyString(InternalGetValueByID(imProfileAttributeID.imPACSString31));
            m_OffsiteDocument.CDBL1 = DoublifyDouble(InternalGetValueByID(imProfileAttributeID.imPACSDouble1));
            m_OffsiteDocument.CDBL2 = DoublifyDouble(InternalGetValueByID(imProfileAttributeID.imPACSDouble2));
            m_OffsiteDocument.CDBL3 = DoublifyDouble(InternalGetValueByID(imProfileAttributeID.imPACSDouble3));
            m_OffsiteDocument.CDBL4 = DoublifyDouble(InternalGetValueByID(imProfileAttributeID.imPACSDouble4));
            // SetYValue turns a null attribute into "N". A stored true gives "Y".
            m_OffsiteDocument.CBOOL1 = SetYValue(InternalGetValueByID(imProfileAttributeID.imPACSBoolean1));
            m_OffsiteDocument.CBOOL2 = SetYValue(InternalGetValueByID(imProfileAttributeID.imPACSBoolean2));
            m_OffsiteDocument.CBOOL3 = SetYValue(InternalGetValueByID(imProfileAttributeID.imPACSBoolean3));
            m_OffsiteDocument.CBOOL4 = SetYValue(InternalGetValueByID(imProfileAttributeID.imPACSBoolean4));
            m_OffsiteDocument.IS_EXTERNAL = SetYValue(InternalGetValueByID(imProfileAttributeID.imPAIsExternal));
            m_OffsiteDocument.HAS_ATTACHMENT = SetYValue(InternalGetValueByID(imProfileAttributeID.imPAHasAttachment));
            m_OffsiteDocument.EXTRNL_AS_NRML = SetYValue(InternalGetValueByID(imProfileAttributeID.imPAExternalAsNormal));
            // RETAIN is read from imPAIndexFlags, the slot SetTo fills from RETAIN.
            // Convert.ToInt32 turns null into 0.
            m_OffsiteDocument.RETAIN = Convert.ToInt32(InternalGetValueByID(imProfileAttributeID.imPAIndexFlags));
            // A custom date is written only when its converted value is non-null. Clearing a date
            // in the table therefore leaves the record's earlier date in place.
            // DateTimeifyDateTime runs twice per field, so a stored string is parsed twice.
            if (DateTimeifyDateTime(InternalGetValueByID(imProfileAttributeID.imPACSDate1)) != null)
            {
                m_OffsiteDocument.CDATE1 = DateTimeifyDateTime(InternalGetValueByID(imProfileAttributeID.imPACSDate1));
            }
            if (DateTimeifyDateTime(InternalGetValueByID(imProfileAttributeID.imPACSDate2)) != null)
            {
                m_OffsiteDocument.CDATE2 = DateTimeifyDateTime(InternalGetValueByID(imProfileAttributeID.imPACSDate2));
            }
            if (DateTimeifyDateTime(InternalGetValueByID(imProfileAttributeID.imPACSDate3)) != null)
            {
                m_OffsiteDocument.CDATE3 = DateTimeifyDateTime(InternalGetValueByID(imProfileAttributeID.imPACSDate3));
            }
            if (DateTimeifyDateTime(InternalGetValueByID(imProfileAttributeID.imPACSDate4)) != null)
            {
                m_OffsiteDocument.CDATE4 = DateTimeifyDateTime(InternalGetValueByID(imProfileAttributeID.imPACSDate4));
            }
            m_OffsiteDocument.MSG_ID = StringifyString(InternalGetValueByID(imProfileAttributeID.imPAMessageID));
            // The sync-ignore flag is cleared on every population.
            m_OffsiteDocument.IGNORE_DURING_SYNC = "N";
            // The checkout record receives the same number and version as the offsite record, plus
            // the default path. Its checkout time, comments and location are left unchanged.
            setCheckoutInfo(m_CheckoutInfo, m_OffsiteDocument.DOCNUM, m_OffsiteDocument.VERSION, StringifyString(InternalGetValueByID(imProfileAttributeID.imPADefaultPath)));
        }
        /// <summary>
        /// Maps a boxed bool to "Y" or "N", with null giving "N". Any non-bool, non-null value
        /// throws InvalidCastException from the cast.
        /// </summary>
        internal static string SetYValue(object oBooleanOrNull)
        {
            if (oBooleanOrNull == null)
                return "N";
            if ((bool)oBooleanOrNull)
                return "Y";
            return "N";
        }
        /// <summary>
        /// True only for the exact strings "Y" and "y". "Yes", " Y" and null give false. A
        /// non-string argument throws InvalidCastException.
        /// </summary>
        internal static bool IsYValue(object strYorNorNull)
        {
            if (strYorNorNull == null)
                return false;
            string str = (string)strYorNorNull;
            if (str.Equals("Y"))
                return true;
            if (str.Equals("y"))
                 return true;
             return false;
        }
        /// <summary>
        /// A string is parsed with DateTime.Parse under the current culture. Text that cannot be
        /// parsed, including an empty string, throws FormatException. A boxed DateTime or null
        /// passes through the nullable cast. Any other type throws InvalidCastException.
        /// </summary>
        public static DateTime? DateTimeifyDateTime(object NormalOrStringOrPossiblyNormalDateTime)
        {
            if (NormalOrStringOrPossiblyNormalDateTime is string)
            {
                return DateTime.Parse((string)NormalOrStringOrPossiblyNormalDateTime);
            }
            return (DateTime?)NormalOrStringOrPossiblyNormalDateTime;
        }

        /// <summary>
        /// Converts any non-null value through ToString and double.Parse under the current culture.
        /// For example, int 42 becomes "42" and then 42.0, while a bool gives "True" and throws
        /// FormatException. Null returns null.
        /// </summary>
        public static double? DoublifyDouble(object NormalOrStringOrPossiblyNullDouble)
        {
            if (NormalOrStringOrPossiblyNullDouble == null)
            {
                return null;
            }
            return double.Parse(NormalOrStringOrPossiblyNullDouble.ToString());
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer, with halves going to the even neighbour:
        /// 2.5 gives 2 and 3.5 gives 4. Values outside the int range throw OverflowException.
        /// </summary>
        public static int IntifyDouble(double val)
        {
            if (val == 0)
            {
                return 0;
            }
            return Convert.ToInt32(val);
        }

		/// <summary>[Internal] Populate this profile with values from the
		///  given offsite profile.</summary>
		/// <param name="offsiteDocument">The offsite profile.</param>
		/// <param name="checkoutInfo">Checkout information.</param>
        internal void SetTo(DORVIZO_DOCMASTER offsiteDocument, DORVIZO_CHECKOUT checkoutInfo, DateTime? dtWorkListTime)
		{
			m_OffsiteDocument = offsiteDocument;
			m_CheckoutInfo = checkoutInfo;
			if (checkoutInfo != null)
			{
				// The default path is set from CHECKOUT_DIR only when checkout information exists.
				// Otherwise the previous path stays in the table.
				InternalSetFieldByID(imProfileAttributeID.imPADefaultPath, checkoutInfo.CHECKOUT_DIR);
			}
			if (offsiteDocument != null)
			{
				// m_Extension is set directly because InternalExtension reads it. A null or empty
				// APP_EXTENSION makes later reads fall back to the document type's extension.
				m_Extension = offsiteDocument.APP_EXTENSION;
				// Next, EFFECTIVE_SECURITY is parsed as an integer. Null gives
				// EffectiveAccess.All, and non-numeric text throws FormatException.
				InternalSetFieldByID(imProfileAttributeID.imPAExtension, m_Extension);

                // If there is no security for the library object, apply the ALL set
                if (offsiteDocument.EFFECTIVE_SECURITY == null)
                    m_EffectiveAccess = EffectiveAccess.All;
                else
				    m_EffectiveAccess = (EffectiveAccess) Int32.Parse(offsiteDocument.EFFECTIVE_SECURITY);
				DateTime zero = new DateTime(1900, 1, 1, 0, 0, 0, 0);
				// The work-list time is written only when supplied. InternalRefresh passes null,
				// so a refresh keeps the stored value.
				if (dtWorkListTime != null)
				{
					InternalSetFieldByID(imProfileAttributeID.imPAImanFilesDateTime, dtWorkListTime);
				}
				InternalSetFieldByID(imProfileAttributeID.imPAInUseBy, offsiteDocument.INUSEBY);
				// DOCNUM is stored as the record's double and VERSION as an int. The readers in
				// this class go through Convert, so either numeric type works there.
				InternalSetFieldByID(imProfileAttributeID.imPADocID, offsiteDocument.DOCNUM);
				InternalSetFieldByID(imProfileAttributeID.imPAVersion, offsiteDocument.VERSION);
				InternalSetFieldByID(imProfileAttributeID.imPAName, offsiteDocument.DOCNAME);
				// Type and sub-type are upper-cased and must not be null, since ToUpper on a null
				// field throws NullReferenceException.
				InternalSetFieldByID(imProfileAttributeID.imPAType, offsiteDocument.T_ALIAS.ToUpper());
				InternalSetFieldByID(imProfileAttributeID.imPASubType, offsiteDocument.TYPE.ToUpper());
				InternalSetFieldByID(imProfileAttributeID.imPAClass, offsiteDocument.C_ALIAS);
				// A null size becomes 0. Any other size is rounded to an int by IntifyDouble, so
				// 1023.5 becomes 1024.
				InternalSetFieldByID(imProfileAttributeID.imPASize, IntifyDouble(offsiteDocument.DOCSIZE ?? 0));
				InternalSetFieldByID(imProfileAttributeID.imPAComment, offsiteDocument.COMMENTS);
				InternalSetFieldByID(imProfileAttributeID.imPAAuthor, offsiteDocument.AUTHOR);
				InternalSetFieldByID(imProfileAttributeID.imPAOperator, offsiteDocument.OPERATOR);
				InternalSetFieldByID(imProfileAttributeID.imPAID, offsiteDocument.ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPASubClass, offsiteDocument.SUBCLASS_ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber1, offsiteDocument.C1ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber2, offsiteDocument.C2ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber3, offsiteDocument.C3ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber4, offsiteDocument.C4ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber5, offsiteDocument.C5ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber6, offsiteDocument.C6ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber7, offsiteDocument.C7ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber8, offsiteDocument.C8ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber9, offsiteDocument.C9ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber10, offsiteDocument.C10ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber11, offsiteDocument.C11ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber12, offsiteDocument.C12ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber13, offsiteDocument.C13ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber14, offsiteDocument.C14ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber15, offsiteDocument.C15ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSNumber16, offsiteDocument.C16ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSDouble1, offsiteDocument.CDBL1);
				InternalSetFieldByID(imProfileAttributeID.imPACSDouble2, offsiteDocument.CDBL2);
				InternalSetFieldByID(imProfileAttributeID.imPACSDouble3, offsiteDocument.CDBL3);
				InternalSetFieldByID(imProfileAttributeID.imPACSDouble4, offsiteDocument.CDBL4);
				// ClientifyDateTime returns its argument unchanged. A null custom date is stored
				// as null, and a set one as a boxed DateTime.
				InternalSetFieldByID(imProfileAttributeID.imPACSDate1, ClientifyDateTime(offsiteDocument.CDATE1));
				InternalSetFieldByID(imProfileAttributeID.imPACSDate2, ClientifyDateTime(offsiteDocument.CDATE2));
				InternalSetFieldByID(imProfileAttributeID.imPACSDate3, ClientifyDateTime(offsiteDocument.CDATE3));
				InternalSetFieldByID(imProfileAttributeID.imPACSDate4, ClientifyDateTime(offsiteDocument.CDATE4));
				// The custom booleans are set only when the record holds a value. Any casing of
				// "Y" gives true, and every other text gives false. A null field leaves the
				// earlier table value.
				if (offsiteDocument.CBOOL1 != null)
				{
					InternalSetFieldByID(imProfileAttributeID.imPACSBoolean1, (offsiteDocument.CBOOL1.ToUpper() == "Y"));
				}
				if (offsiteDocument.CBOOL2 != null)
				{
					InternalSetFieldByID(imProfileAttributeID.imPACSBoolean2, (offsiteDocument.CBOOL2.ToUpper() == "Y"));
				}
				if (offsiteDocument.CBOOL3 != null)
				{
					InternalSetFieldByID(imProfileAttributeID.imPACSBoolean3, (offsiteDocument.CBOOL3.ToUpper() == "Y"));
				}
				if (offsiteDocument.CBOOL4 != null)
				{
					InternalSetFieldByID(imProfileAttributeID.imPACSBoolean4, (offsiteDocument.CBOOL4.ToUpper() == "Y"));
				}
				InternalSetFieldByID(imProfileAttributeID.imPACSString29, offsiteDocument.C29ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSString30, offsiteDocument.C30ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPACSString31, offsiteDocument.C31ALIAS);
				InternalSetFieldByID(imProfileAttributeID.imPAMessageID, offsiteDocument.MSG_ID);
				// The checked-out and message flags follow the same rule as the custom booleans:
				// they are set only when present, and case-insensitive "Y" means true.
				if (offsiteDocument.CHECKEDOUT != null)
				{
					InternalSetFieldByID(imProfileAttributeID.imPACheckedOut, (offsiteDocument.CHECKEDOUT.ToUpper() == "Y"));
				}
				if (offsiteDocument.IS_EXTERNAL != null)
				{
					InternalSetFieldByID(imProfileAttributeID.imPAIsExternal, (offsiteDocument.IS_EXTERNAL.ToUpper() == "Y"));
				}
				if (offsiteDocument.HAS_ATTACHMENT != null)
				{
					InternalSetFieldByID(imProfileAttributeID.imPAHasAttachment, (offsiteDocument.HAS_ATTACHMENT.ToUpper() == "Y"));
				}
				if (offsiteDocument.EXTRNL_AS_NRML != null)
				{
					InternalSetFieldByID(imProfileAttributeID.imPAExternalAsNormal, (offsiteDocument.EXTRNL_AS_NRML.ToUpper() == "Y"));
				}
				// RETAIN is stored in the index-flags slot. PopulateOffsiteDocument reads it back
				// from there.
				InternalSetFieldByID(imProfileAttributeID.imPAIndexFlags, offsiteDocument.RETAIN);
				// An INDEXABLE value of "Y", in any case, sets both the indexable and indexing
				// attributes to true. A missing or different value sets both to false.
				bool needsIndexing = (offsiteDocument.INDEXABLE != null && (offsiteDocument.INDEXABLE.ToUpper() == "Y"));
				InternalSetFieldByID(imProfileAttributeID.imPAIndexable, needsIndexing);
				InternalSetFieldByID(imProfileAttributeID.imPAIndexing, needsIndexing);
                // Each original time is captured only when the record holds one, so a later SetTo
                // with a null field keeps the earlier capture. m_OffsiteDocument equals
                // offsiteDocument at this point, so the mixed references read the same record.
                if (offsiteDocument.OFFSITE_EDITWHEN != null)
				{
					m_OriginalEditDate = offsiteDocument.OFFSITE_EDITWHEN;
				}
				if (m_OffsiteDocument.OFFSITE_EDITPROFILEWHEN != null)
				{
					m_OriginalEditProfileDate = offsiteDocument.OFFSITE_EDITPROFILEWHEN;
				}
				if (m_OffsiteDocument.OFFSITE_ENTRYWHEN != null)
				{
					m_OriginalCreateDate = offsiteDocument.OFFSITE_ENTRYWHEN;
				}
				// The setting picks the sources for the edit-date, edit-time and creation-date
				// attributes. With system dates on, ModWhen is EDITWHEN cut to midnight and
				// InitWhen is EDITWHEN to the whole second. For example, 14:30:15.250 gives
				// midnight of that day and 14:30:15. The creation date then comes from ENTRYWHEN.
				// Otherwise ModWhen and InitWhen both take FILEEDITWHEN, and the creation date
				// takes FILEENTRYWHEN.
				bool UseSystemDates = Profile.UseSystemDates(m_Databased.Database);
				DateTime? EntryWhen = this.m_OffsiteDocument.ENTRYWHEN;
				DateTime? EditWhen = this.m_OffsiteDocument.EDITWHEN;
				DateTime? FileEntryWhen = this.m_OffsiteDocument.FILEENTRYWHEN;
				DateTime? FileEditWhen = this.m_OffsiteDocument.FILEEDITWHEN;
				DateTime? PropModWhen = this.m_OffsiteDocument.OFFSITE_EDITPROFILEWHEN;
				// With system dates on but a null EDITWHEN, ModWhen and InitWhen stay at new
				// DateTime(), midnight of year 1, not null.
				DateTime? ModWhen = new DateTime();
				DateTime? InitWhen = new DateTime(); ;
				DateTime? OffsiteInitDate;
				if (UseSystemDates)
				{
					DateTime? EditedWhen = this.m_OffsiteDocument.EDITWHEN;
					if (EditedWhen != null)
					{
                        DateTime temp = (DateTime)EditedWhen;
                        int year = temp.Year;
                        temp = (DateTime)EditedWhen;
                        int month = temp.Month;
                        temp = (DateTime)EditedWhen;
                        ModWhen = new DateTime(year, month, temp.Day);

                        temp = (DateTime)EditedWhen;
                        int renewedYear = temp.Year;
                        temp = (DateTime)EditedWhen;
                        int renewedMonth = temp.Month;
                        temp = (DateTime)EditedWhen;
                        int renewedDay = temp.Day;
                        temp = (DateTime)EditedWhen;
                        int renewedHour = temp.Hour;
                        temp = (DateTime)EditedWhen;
                        int renewedMinute = temp.Minute;
                        temp = (DateTime)EditedWhen;
                        int renewedSecond = temp.Second;
                        temp = (DateTime)EditedWhen;
                        InitWhen = new DateTime(renewedYear, renewedMonth, renewedDay, renewedHour, renewedMinute, renewedSecond);
                    }
					OffsiteInitDate = this.m_OffsiteDocument.ENTRYWHEN;
				}
				else
				{
					OffsiteInitDate = FileEntryWhen;
					ModWhen = FileEditWhen;
					InitWhen = FileEditWhen;
				}
				// The full-precision times are copied as stored. The profile-edit attribute
				// receives OFFSITE_EDITPROFILEWHEN rather than EDITPROFILEWHEN.
				InternalSetFieldByID(imProfileAttributeID.imPACreationDateTime, EntryWhen);
				InternalSetFieldByID(imProfileAttributeID.imPAEditDateTime, EditWhen);
				InternalSetFieldByID(imProfileAttributeID.imPAFileDateTime, FileEntryWhen);
				InternalSetFieldByID(imProfileAttributeID.imPAFileEditDateTime, FileEditWhen);
				InternalSetFieldByID(imProfileAttributeID.imPAEditProfileDateTime, PropModWhen);
				// InternalGetFieldByID splits these values on read. The edit-date attribute
				// returns only the day part, and the edit-time attribute returns only the time of
				// day.
				InternalSetFieldByID(imProfileAttributeID.imPAEditDate, ModWhen);
				InternalSetFieldByID(imProfileAttributeID.imPAEditTime, InitWhen);
				InternalSetFieldByID(imProfileAttributeID.imPACreationDate, OffsiteInitDate);
			}
		}
		/// <summary>
		/// Returns its argument unchanged, so offsite dates are stored in the table exactly as
		/// read.
		/// </summary>
		private object ClientifyDateTime(object offsiteValue)
		{
			return offsiteValue;
		}
		/// <summary>
		/// Null becomes an empty string, and a string is returned as it is. Any other type throws
		/// InvalidCastException from the cast.
		/// </summary>
		public static string StringifyString(object NormalOrBlankOrPossiblyNullString)
		{
			if (NormalOrBlankOrPossiblyNullString == null)
			{
				return new string("".ToCharArray());
			}
			return (string)NormalOrBlankOrPossiblyNullString;
		}
		/// <summary>
		/// The StringTo converters turn a stored primitive into the form InternalGetFieldByID
		/// returns. This one is the identity.
		/// </summary>
		private object StringToString(string FieldValue)
		{
			return FieldValue;
		}

		private object StringToInteger(string FieldValue)
		{
			// Convert.ToInt32 returns 0 for a null string and throws FormatException for text such
			// as "abc".
			return Convert.ToInt32(FieldValue);
		}

		private object StringToDouble(string FieldValue)
		{
			return Convert.ToDouble(FieldValue);
		}

		private object StringToUser(string FieldValue)
		{
			// Resolves a stored user name to a User through the profile's database.
			return User.GetFor(m_Databased.Database, FieldValue);
		}

		private object StringToDocumentType(string FieldValue)
		{
			// Resolves a stored type name to a DocumentType through the profile's database.
			// InternalGetFieldByID upper-cases the name before calling this.
			return DocumentType.GetFor(m_Databased.Database, FieldValue);
		}

		private object StringToDocSubtype(string FieldValue)
		{
			// The sub-type is parsed as an integer, with the same null and format behaviour as
			// StringToInteger.
			return Convert.ToInt32(FieldValue);
		}

		private object StringToDocumentClass(string FieldValue)
		{
			return DocumentClass.GetFor(m_Databased.Database, FieldValue);
		}

		private object StringToDocumentSubclass(string FieldValue)
		{
			// Sub-classes resolve through the same DocumentClass lookup as classes.
			return StringToDocumentClass(FieldValue);
		}

		private object StringToDate(string FieldValue)
		{
			// Convert.ToDateTime uses the current culture. A null string gives DateTime.MinValue.
			return Convert.ToDateTime(FieldValue);
		}

		private object StringToBool(string FieldValue)
		{
			// Only "Y" and "y" give true. This differs from SetBoolField, which expects "True" or
			// "False".
			return (FieldValue == "Y" || FieldValue == "y");
		}

		private object StringToCustomAttribute(imProfileAttributeID field, string FieldValue)
		{
			imProfileAttributeID field2 = field;
			// Tries the DMS cache first, with a key built from database, field and value.
			// CustomAttribute.GetFor is called only on a cache miss.
			object attrib = this.m_Databased.DMS.Cache.Request(CustomAttribute.GetMonikerFor(this.m_Databased.Database, field2, FieldValue));
			if (attrib == null)
			{
				attrib = CustomAttribute.GetFor(this.m_Databased.Database, field2, FieldValue);
			}
			return attrib;
		}

		private object StringToDatabase(string FieldValue)
		{
			// Looks only in the cache, with no fallback. A database that is not cached under that
			// session's moniker throws RangeException NotFound.
			object dbObj = m_Databased.DMS.Cache.Request(Database.GetMonikerFor(m_Databased.Session, FieldValue));
			if (dbObj == null)
			{
				throw new RangeException(
					RangeException.RangeErrors.NotFound);
			}
			return dbObj;
		}

		private object StringToDefaultSecurity(string FieldValue)
		{
			// Returns the stored text as it is.
			return FieldValue;
		}

		/// <summary>
		/// Returns the object form of an attribute, such as a User or a DocumentType.
		/// GetAttributeValueByID returns the raw stored value instead. Both assert initialisation
		/// first.
		/// </summary>
		public object GetAttributeByID(imProfileAttributeID Attribute)
        {
            AssertInitialized();
            return InternalGetFieldByID(Attribute);
        }
		public object GetAttributeValueByID(imProfileAttributeID Attribute)
        {
            AssertInitialized();
            return InternalGetValueByID(Attribute);
		}

		/// <summary>
		/// Routes the value through InternalSetField's per-attribute type checks. Unlike the
		/// getters, it does not call AssertInitialized.
		/// </summary>
		public void SetAttributeByID(imProfileAttributeID Attribute, object pVal)
		{
			InternalSetField(Attribute, pVal);
		}
		/// <summary>
		/// Stores a user name string rather than a User object. Strings are stored without a case
		/// change. Any type other than null, User or string throws ValueException BadType.
		/// </summary>
		private void SetUserField(imProfileAttributeID attr, object val)
        {
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is User)
			{
				InternalSetFieldByID(attr, ((User)val).Name);
			}
			else if (val is string)
			{
				InternalSetFieldByID(attr, val);
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

		/// <summary>
		/// Stores the custom attribute's Name, or the string as given. Other types throw
		/// ValueException BadType.
		/// </summary>
		private void SetCustomField(imProfileAttributeID attr, object val)
        {
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is CustomAttribute)
			{
				InternalSetFieldByID(attr, ((CustomAttribute)val).Name);
			}
			else if (val is string)
			{
				InternalSetFieldByID(attr, val);
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

		/// <summary>
		/// Strings are upper-cased before storing, so "doc" becomes "DOC". A DocumentType's Name is
		/// stored as it is.
		/// </summary>
		private void SetTypeField(imProfileAttributeID attr, object val)
        {
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is DocumentType)
			{
				InternalSetFieldByID(attr, ((DocumentType)val).Name);
			}
			else if (val is string)
			{
				InternalSetFieldByID(attr, ((string)val).ToUpper());
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

		/// <summary>
		/// Accepts null, a DocumentClass (its Name is stored) or a string stored unchanged.
		/// Anything else throws ValueException BadType.
		/// </summary>
		private void SetClassField(imProfileAttributeID attr, object val)
        {
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is DocumentClass)
			{
				InternalSetFieldByID(attr, ((DocumentClass)val).Name);
			}
			else if (val is string)
			{
				InternalSetFieldByID(attr, val);
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

		/// <summary>
		/// A string is matched case-insensitively against every database of every session, and the
		/// database's own name is stored, so "main" can be stored as "MAIN". break leaves only the
		/// inner loop. If several sessions hold a match, the last one found is stored. No match
		/// throws RangeException NotFound.
		/// </summary>
		private void SetDatabaseField(imProfileAttributeID attr, object val)
		{
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is Database)
			{
				InternalSetFieldByID(attr, ((Database)val).Name);
			}
			else if (val is string)
			{
				bool found = false;
				string mydb = (string)val;
				foreach(Session session in m_Databased.DMS.InternalSessions)
				{
					foreach(Database db in session.InternalDatabases)
					{
						if (String.Compare(db.Name, mydb, true) == 0)
						{
							InternalSetFieldByID(attr, db.Name);
							found = true;
							break;
						}
					}
				}
				if (!found)
				{
					throw new RangeException(
						RangeException.RangeErrors.NotFound);
				}
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

		/// <summary>
		/// Accepts int; string, through Convert.ToInt32, which throws FormatException on bad text;
		/// and double, which IntifyDouble rounds, so 7.5 becomes 8. Other numeric types such as
		/// long or float throw ValueException BadType.
		/// </summary>
		private void SetIntegerField(imProfileAttributeID attr, object val)
        {
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is int)
			{
				InternalSetFieldByID(attr, (int) val);
			}
			else if (val is string)
			{
				InternalSetFieldByID(attr, Convert.ToInt32((string)val));
			}
			else if (val is double)
			{
				InternalSetFieldByID(attr, IntifyDouble((double)val));
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

		/// <summary>
		/// An int is converted to a double through DoublifyDouble. float, double and decimal are
		/// stored unchanged, so the table may hold any of these numeric types. A string is parsed
		/// with double.Parse under the current culture.
		/// </summary>
		private void SetFloatField(imProfileAttributeID attr, object val)
		{
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is int)
			{
				InternalSetFieldByID(attr, DoublifyDouble(val));
			}
			else if (val is float)
			{
				InternalSetFieldByID(attr, val);
			}
			else if (val is double)
			{
				InternalSetFieldByID(attr, val);
			}
			else if (val is decimal)
			{
				InternalSetFieldByID(attr, val);
			}
			else if (val is string)
			{
				InternalSetFieldByID(attr, double.Parse(val.ToString()));
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

		/// <summary>
		/// A string goes through Convert.ToDateTime under the current culture. DateTime values are
		/// stored as given.
		/// </summary>
		private void SetDateField(imProfileAttributeID attr, object val)
        {
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is DateTime)
			{
				InternalSetFieldByID(attr, (DateTime) val);
			}
			else if (val is string)
			{
				InternalSetFieldByID(attr, Convert.ToDateTime((string)val));
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

		/// <summary>
		/// Convert.ToBoolean accepts only "True" or "False" in any case, with surrounding spaces.
		/// "Y" or "N" throws FormatException.
		/// </summary>
		private void SetBoolField(imProfileAttributeID attr, object val)
		{
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is bool)
			{
				InternalSetFieldByID(attr, (bool)val);
			}
			else if (val is string)
			{
				InternalSetFieldByID(attr, Convert.ToBoolean((string)val));
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

		/// <summary>
		/// Only strings or null are accepted. Everything else throws ValueException BadType.
		/// </summary>
		private void SetStringField(imProfileAttributeID attr, object val)
		{
			if (val == null)
			{
				InternalSetFieldByID(attr, null);
			}
			else if (val is string)
			{
				InternalSetFieldByID(attr, (string)val);
			}
			else
			{
				throw new ValueException(
					ValueException.ValueErrors.BadType);
			}
		}

        /// <summary>
        /// Chooses a type-checking setter for each attribute ID. IDs not listed throw
        /// RangeException IndexOutOfRange. The edit-time and profile-edit-time attributes go
        /// through SetStringField, so for them only strings or null are accepted.
        /// </summary>
        public void InternalSetField(imProfileAttributeID index, object ThisValue)
        {
            switch(index)
            {
                case imProfileAttributeID.imPADatabaseName: //(c)(f)
                    SetDatabaseField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPADocID: //(c)(f)
                    SetIntegerField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAVersion: //(c)(f)
                    SetIntegerField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAName: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAID: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAAuthor: //(c)(f)
                    SetUserField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAOperator: //(c)(f)
                    SetUserField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAType: //(c)(f)
                    SetTypeField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAClass: //(c)(f)
                    SetClassField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPASubClass: //(c)(f)
                    SetClassField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAEditDate:
                    SetDateField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACreationDate:
                    SetDateField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAIndexFlags:
                    SetIntegerField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPASize: //(c)(f)
                    SetIntegerField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAIndexable:
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPALockStatus: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPABeingIndexed: //(c)(f)
                    SetIntegerField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPALastUser:
                    SetUserField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAInUseBy: //(c)(f)
                    SetUserField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPANetNode:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPALocalFileExists: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACheckedOut: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACheckedInOnClose: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAComment: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber1: //(c)(f)
                    // Custom numbers 1 to 12 and custom strings 29 and 30 accept CustomAttribute
                    // objects. Custom numbers 13 to 16 and string 31 accept plain strings only.
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber2: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber3: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber4:
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber5: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber6: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber7: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber8: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber9: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber10: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber11: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber12: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber13: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber14: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber15: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSNumber16: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSDouble1: //(c)(f)
                    SetFloatField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSDouble2: //(c)(f)
                    SetFloatField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSDouble3: //(c)(f)
                    SetFloatField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSDouble4: //(c)(f)
                    SetFloatField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSDate1: //(c)(f)
                    SetDateField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSDate2: //(c)(f)
                    SetDateField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSDate3: //(c)(f)
                    SetDateField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSDate4: //(c)(f)
                    SetDateField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSBoolean1: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSBoolean2: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSBoolean3: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSBoolean4: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSString29: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSString30: //(c)(f)
                    SetCustomField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom01: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom02: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom03: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom04: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom05: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom06: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom07: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom08: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom09: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom10: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom11: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom12: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom13: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom14: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom15: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom16:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom17:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom18:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom19:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom20:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAICustom21:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAEditTime:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAExtension: //(c)(f)
                    // A null extension is stored as an empty string. Because InternalExtension
                    // treats an empty value as unset, the next read falls back to the document
                    // type's extension.
                    if (ThisValue == null)
                    {
                        InternalExtension = "";
                    }
                    else
                    {
                        InternalExtension = (string) ThisValue;
                    }
                    break;
                case imProfileAttributeID.imPASubType: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAEditProfileDateTime: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAFileName:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACSString31:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAImanFilesDateTime: //(f)
                    SetDateField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAMessageID: //(c)(f)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAIsExternal: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAHasAttachment: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAExternalAsNormal: //(c)(f)
                    SetBoolField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPAOffsiteFlags: //(c)(f)
                    SetIntegerField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPASaveLaterActionID: //(f)
                    SetIntegerField(index, ThisValue);
                    break;
                // After storing, the path is copied into the checkout record, which is created if
                // needed. StringifyString turns a null path into an empty CHECKOUT_DIR.
                case imProfileAttributeID.imPADefaultPath: //(f)(MC2-only)
                    SetStringField(index, ThisValue);
                    if (m_CheckoutInfo == null)
                    {
                        m_CheckoutInfo = getNewCheckoutInfo();
                    }
                    m_CheckoutInfo.CHECKOUT_DIR = StringifyString(this.InternalGetValueByID(imProfileAttributeID.imPADefaultPath));
                    break;
                case imProfileAttributeID.imPALocation:
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACheckOutDueDate: //(c)
                    SetDateField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACheckOutComment: //(c)
                    SetStringField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACheckOutDateTime: //(c)
                    SetDateField(index, ThisValue);
                    break;
                case imProfileAttributeID.imPACheckInDateTime:
                    SetDateField(index, ThisValue);
                    break;
                default:
                    throw new RangeException(
                        RangeException.RangeErrors.IndexOutOfRange);
            }
        }

        /// <summary>
        /// When m_Extension is null or empty, the getter fills it from the document type's
        /// ApplicationExtension and keeps it in m_Extension. It does not write it into the table.
        /// Resolving the type goes through GetAttributeByID, which asserts initialisation.
        /// </summary>
        internal string InternalExtension
        {
            get
            {
                if (string.IsNullOrEmpty(m_Extension))
                {
                    DocumentType attr = (DocumentType)this.GetAttributeByID(imProfileAttributeID.imPAType);
                    if (attr != null)
                    {
                        m_Extension = attr.ApplicationExtension;
                    }
                }
                return m_Extension;
            }
            set
            {
                // The field and the table entry are set together so both read paths agree.
                m_Extension = value;
                this.InternalSetFieldByID(imProfileAttributeID.imPAExtension, m_Extension);
            }
        }

        public object InternalGetFieldByID(imProfileAttributeID index)
        {
            // Builds the object form of a stored attribute. The raw value is read first, and the
            // extension attribute is sent through InternalExtension before the switch.
            object value = m_Columns[index];
            if (index == imProfileAttributeID.imPAExtension)
                return this.InternalExtension;

            switch (index)
            {
                case imProfileAttributeID.imPADatabaseName: //(c)(f)
                    // Ignores any stored name and returns the profile's current database object.
                    return m_Databased.Database;
                case imProfileAttributeID.imPAAuthor: //(c)(f)
                    return this.StringToUser((string)value);
                case imProfileAttributeID.imPAOperator: //(c)(f)
                    return this.StringToUser((string)value);
                case imProfileAttributeID.imPAType: //(c)(f)
                    // The stored type name is upper-cased before lookup. A null stored type throws
                    // NullReferenceException.
                    return this.StringToDocumentType(((string)value).ToUpper());
                case imProfileAttributeID.imPAClass: //(c)(f)
                    return this.StringToDocumentClass((string)value);
                case imProfileAttributeID.imPASubClass: //(c)(f)
                    return this.StringToDocumentClass((string)value);
                case imProfileAttributeID.imPALastUser:
                    return this.StringToUser((string)value);
                case imProfileAttributeID.imPAInUseBy: //(c)(f)
                    return this.StringToUser((string)value);
                case imProfileAttributeID.imPALocalFileExists: //(c)(f)
                    // Worked out from the in-use-by name rather than stored: true when it is a
                    // non-empty string.
                    string inUseBy = (string)(InternalGetValueByID(imProfileAttributeID.imPAInUseBy));
                    return ((inUseBy != null) && (inUseBy != ""));
                case imProfileAttributeID.imPANetNode:
                    return this.StringToString((string)value);
                case imProfileAttributeID.imPACheckedOut:
                    // Unboxes directly, so a missing checked-out value throws
                    // NullReferenceException here.
                    return (bool)value;
                case imProfileAttributeID.imPACSNumber1: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber1, (string)value);
                case imProfileAttributeID.imPACSNumber2: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber2, (string)value);
                case imProfileAttributeID.imPACSNumber3: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber3, (string)value);
                case imProfileAttributeID.imPACSNumber4: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber4, (string)value);
                case imProfileAttributeID.imPACSNumber5: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber5, (string)value);
                case imProfileAttributeID.imPACSNumber6: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber6, (string)value);
                case imProfileAttributeID.imPACSNumber7: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber7, (string)value);
                case imProfileAttributeID.imPACSNumber8: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber8, (string)value);
                case imProfileAttributeID.imPACSNumber9: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber9, (string)value);
                case imProfileAttributeID.imPACSNumber10: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber10, (string)value);
                case imProfileAttributeID.imPACSNumber11: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber11, (string)value);
                case imProfileAttributeID.imPACSNumber12: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSNumber12, (string)value);
                case imProfileAttributeID.imPACSString29: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSString29, (string)value);
                case imProfileAttributeID.imPACSString30: //(c)(f)
                    return this.StringToCustomAttribute(imProfileAttributeID.imPACSString30, (string)value);
                case imProfileAttributeID.imPAEditTime:
                    // The fraction of the OLE Automation date is the time of day. For example, a
                    // value at 18:00 has fraction 0.75 and comes back as 18:00 on the OLE base
                    // day. A null stored value throws NullReferenceException from the unboxing.
                    DateTime edate = ((DateTime)value);
                    double edateAsDouble = edate.ToOADate();
                    return DateTime.FromOADate(edateAsDouble - Math.Floor(edateAsDouble));
                case imProfileAttributeID.imPAEditDate:
                    // Flooring the OLE Automation date drops the time, giving midnight of the same
                    // day for dates after the OLE base day.
                    return DateTime.FromOADate(Math.Floor(((DateTime)value).ToOADate())); ;
                default:
                    // All remaining attributes return the raw stored value, or null when the key
                    // was never set.
                    return value;
            }
        }
    }
}

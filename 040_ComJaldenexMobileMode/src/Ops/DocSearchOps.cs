/*
 * Turns profile search parameters into a SQL condition and runs it against the local document
 * cache, filling a contents collection that callers can only read. The constructor reads the
 * email-types registry value, copies the database names and builds m_Arg through GenerateArg.
 * GenerateArg turns each parameter into one or two NRSearchItem entries and lets ParseEntries
 * produce the condition. Refresh clears the collection, points the condition at the cache table
 * and queries each database in turn. It stops once MaxRowsForSearch documents have been added and
 * sets Overflow. Clear, Add and both Remove overloads throw a read-only PermissionException, and
 * IsOperationAllowed answers false for every operation.
 */
using log4net;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.Db;

using System;
using System.Collections.Generic;

namespace Com.Jaldenex.MobileMode.Ops
{
    public class DocSearchOps : ContentsCollectionOpsBase
    {
        /// <summary>
        /// Logger for this type; within this class only PopulateEmailTypes writes to it, at debug
        /// level.
        /// </summary>
        private ILog log;

        /// <summary>
        /// Search result built once by GenerateArg in the constructor; Refresh reuses its Clause on
        /// every call rather than rebuilding it.
        /// </summary>
        private INRSearchItemListResult m_Arg;

        /// <summary>
        /// Database names in the order they were passed; Refresh queries them in this order, so the
        /// earliest databases fill the row limit first.
        /// </summary>
        private List<string> m_DbList;

        private string s_EmailTypesString; // whatever is in the registry keyed as "Email Types"
        /// <summary>
        /// Stays null when the setting holds no characters, because
        /// GetStringArrayFromDelimitedString returns null for empty input.
        /// </summary>
        private string[] s_EmailTypes; // s_EmailTypesString split by commas


        /// <summary>
        /// The base constructor receives contents before this body runs, and PopulateEmailTypes
        /// then reads the session through InternalContents; missing session settings make
        /// construction fail with ApplicationStateException.
        /// </summary>
        public DocSearchOps(ContentsBase contents, Strings dbs, SearchParameters sps)
            : base(contents)
        {
            log = LogManager.GetLogger(typeof(DocSearchOps));

            m_DbList = new List<string>();

            s_EmailTypesString = "";
            // Must run before GenerateArg, which passes s_EmailTypesString to ParseEntries.
            PopulateEmailTypes();

			// Strings is indexed from 1, so the loop runs from 1 through Count inclusive; an empty
			// list leaves m_DbList empty, and Refresh then adds nothing.
			for ( int i = 1; i <= dbs.Count; i++ ) {
				string dbName = dbs.ItemByIndex(i);
				m_DbList.Add(dbName);
			}

			GenerateArg(dbs, sps);
        }

        // Each session has a list of email types read from the registry
        private void PopulateEmailTypes()
        {
            // Settings come from the DMS object for this session; a null result is logged and
            // turned into an exception so no search is built without them.
            SessionSettings sessionSettings =
                 InternalContents.InternalSession.InternalDMS.GetRegistrySettings(InternalContents.InternalSession);
            if (sessionSettings == null)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("sessionSettings is null, cannot set s_EmailTypes");
                }
                throw new ApplicationStateException(ApplicationStateException.AppStates.SessionSettingsError1);
            }

            AdditionalPropertiesSettings tmpStrings = sessionSettings.AdditionalProperties;
            // The raw comma-separated text is kept because ParseEntries takes it as one string;
            // the split array below is a second form of the same value.
            s_EmailTypesString = tmpStrings.ItemByName("Email Types").Value;

            // For example "A,B" gives {"A", "B"}, and an empty value gives null.
            s_EmailTypes = GetStringArrayFromDelimitedString(s_EmailTypesString, ',');


        }

        /// <summary>
        /// Splits on one delimiter character without trimming, keeping empty tokens between
        /// delimiters but dropping an empty final token: "a,,b," gives {"a", "", "b"}, "," gives
        /// {""}, and "" gives null rather than an empty array.
        /// </summary>
        private string[] GetStringArrayFromDelimitedString(string delimitedString, char delimiter)
        {
            System.Collections.ArrayList tempArrayList = new System.Collections.ArrayList();
            // do the parsing
            string tempString = "";
            int i;
            for (i = 0; i < delimitedString.Length; i++)
            {
                char currentChar = delimitedString[i];
                if (currentChar == delimiter)
                {
                    tempArrayList.Add(tempString);
                    tempString = "";
                    continue;
                }
                tempString = tempString + currentChar.ToString();
            }
            // After the loop i always equals the length, so in effect only a non-empty remainder
            // is added.
            if ((i == delimitedString.Length) && (tempString.Length > 0))
            {
                tempArrayList.Add(tempString);
            }
            if (tempArrayList.Count == 0)
            {
                return (string[])null;
            }
            string[] strArray = new string[tempArrayList.Count];
            for (int j = 0; j < tempArrayList.Count; j++)
            {
                strArray[j] = (string)tempArrayList[j];
            }
            return strArray;
        }

        /// <summary>
        /// Translates a profile attribute into the search-item type ParseEntries expects.
        /// DOCDESCRIPTION and DOCNAME share NRSEARCH_DESCR, DOCCREATEDATE becomes
        /// NRSEARCH_APP_DATE, and any attribute without a case falls back to NRSEARCH_DOCNUM.
        /// GenerateArg compares the result with the application, edited and custom 21 to 24 types
        /// to pick relative or upper-bound variants, so changing those mappings changes how date
        /// values are sent.
        /// </summary>
        private NRSearchItemType MapAttributeIDToSearchType(imProfileAttributeID attid1)
        {
            // An enum cast keeps the numeric value, so a case matches only when AttributeID uses
            // the same number as the incoming imProfileAttributeID member.
            AttributeID attid = (AttributeID)attid1;
            switch (attid)
            {
                case AttributeID.DOCDATABASE:
                    return NRSearchItemType.NRSEARCH_SUBCLASS;
                case AttributeID.DOCNUM:
                    return NRSearchItemType.NRSEARCH_DOCNUM;
                case AttributeID.DOCVERSION:
                    return NRSearchItemType.NRSEARCH_VERSION;
                case AttributeID.DOCDESCRIPTION:
                    return NRSearchItemType.NRSEARCH_DESCR;
                case AttributeID.DOCNAME:
                    return NRSearchItemType.NRSEARCH_DESCR;
                case AttributeID.DOCAUTHOR:
                    return NRSearchItemType.NRSEARCH_AUTHOR;
                case AttributeID.DOCOPERATOR:
                    return NRSearchItemType.NRSEARCH_OPERATOR;
                case AttributeID.DOCTYPE:
                    return NRSearchItemType.NRSEARCH_TYPE;
                case AttributeID.DOCCLASS:
                    return NRSearchItemType.NRSEARCH_CLASS;
                case AttributeID.DOCSUBCLASS:
                    return NRSearchItemType.NRSEARCH_SUBCLASS;
                case AttributeID.DOCEDITDATE:
                    return NRSearchItemType.NRSEARCH_EDITED_DATE;
                case AttributeID.DOCCREATEDATE:
                    return NRSearchItemType.NRSEARCH_APP_DATE;
                case AttributeID.DOCDEFAULTSECURITY:
                    return NRSearchItemType.NRSEARCH_DEFAULT_SECURITY;
                case AttributeID.DOCLASTUSER:
                    return NRSearchItemType.NRSEARCH_LAST_USER;
                case AttributeID.DOCINUSE:
                    return NRSearchItemType.NRSEARCH_IN_USE;
                case AttributeID.DOCCHECKEDOUT:
                    return NRSearchItemType.NRSEARCH_CHECKED_OUT;
                case AttributeID.DOCARCHIVED:
                    return NRSearchItemType.NRSEARCH_ARCHIVED;
                case AttributeID.DOCCOMMENT:
                    return NRSearchItemType.NRSEARCH_COMMENT;
                case AttributeID.DOCCUSTOM1:
                    return NRSearchItemType.NRSEARCH_CUSTOM1;
                case AttributeID.DOCCUSTOM2:
                    return NRSearchItemType.NRSEARCH_CUSTOM2;
                case AttributeID.DOCCUSTOM3:
                    return NRSearchItemType.NRSEARCH_CUSTOM3;
                case AttributeID.DOCCUSTOM4:
                    return NRSearchItemType.NRSEARCH_CUSTOM4;
                case AttributeID.DOCCUSTOM5:
                    return NRSearchItemType.NRSEARCH_CUSTOM5;
                case AttributeID.DOCCUSTOM6:
                    return NRSearchItemType.NRSEARCH_CUSTOM6;
                case AttributeID.DOCCUSTOM7:
                    return NRSearchItemType.NRSEARCH_CUSTOM7;
                case AttributeID.DOCCUSTOM8:
                    return NRSearchItemType.NRSEARCH_CUSTOM8;
                case AttributeID.DOCCUSTOM9:
                    return NRSearchItemType.NRSEARCH_CUSTOM9;
                case AttributeID.DOCCUSTOM10:
                    return NRSearchItemType.NRSEARCH_CUSTOM10;
                case AttributeID.DOCCUSTOM11:
                    return NRSearchItemType.NRSEARCH_CUSTOM11;
                case AttributeID.DOCCUSTOM12:
                    return NRSearchItemType.NRSEARCH_CUSTOM12;
                case AttributeID.DOCCUSTOM13:
                    return NRSearchItemType.NRSEARCH_CUSTOM13;
                case AttributeID.DOCCUSTOM14:
                    return NRSearchItemType.NRSEARCH_CUSTOM14;
                case AttributeID.DOCCUSTOM15:
                    return NRSearchItemType.NRSEARCH_CUSTOM15;
                case AttributeID.DOCCUSTOM16:
                    return NRSearchItemType.NRSEARCH_CUSTOM16;
                case AttributeID.DOCCUSTOM17:
                    return NRSearchItemType.NRSEARCH_CUSTOM17;
                case AttributeID.DOCCUSTOM18:
                    return NRSearchItemType.NRSEARCH_CUSTOM18;
                case AttributeID.DOCCUSTOM19:
                    return NRSearchItemType.NRSEARCH_CUSTOM19;
                case AttributeID.DOCCUSTOM20:
                    return NRSearchItemType.NRSEARCH_CUSTOM20;
                case AttributeID.DOCCUSTOM21:
                    return NRSearchItemType.NRSEARCH_CUSTOM21;
                case AttributeID.DOCCUSTOM22:
                    return NRSearchItemType.NRSEARCH_CUSTOM22;
                case AttributeID.DOCCUSTOM23:
                    return NRSearchItemType.NRSEARCH_CUSTOM23;
                case AttributeID.DOCCUSTOM24:
                    return NRSearchItemType.NRSEARCH_CUSTOM24;
                case AttributeID.DOCCUSTOM25:
                    return NRSearchItemType.NRSEARCH_CUSTOM25;
                case AttributeID.DOCCUSTOM26:
                    return NRSearchItemType.NRSEARCH_CUSTOM26;
                case AttributeID.DOCCUSTOM27:
                    return NRSearchItemType.NRSEARCH_CUSTOM27;
                case AttributeID.DOCCUSTOM28:
                    return NRSearchItemType.NRSEARCH_CUSTOM28;
                case AttributeID.DOCCUSTOM29:
                    return NRSearchItemType.NRSEARCH_CUSTOM29;
                case AttributeID.DOCCUSTOM30:
                    return NRSearchItemType.NRSEARCH_CUSTOM30;
                case AttributeID.DOCEDITPROFILEDATE:
                    return NRSearchItemType.NRSEARCH_EDIT_PROFILE_DATE;
                default:
                    return NRSearchItemType.NRSEARCH_DOCNUM;
            }
        }

        /// <summary>
        /// A new Regex is built on every call; the anchors force a whole-value match, so "12dx" and
        /// "12 d" fail while "12:-3m" succeeds.
        /// </summary>
        private bool IsRelativeDate(string val)
        {
            // regex: an optional minus sign and at least one digit, optionally followed by a colon and a second such number, then one of d q w m y in either case
            // sample of strings matching this regex: "-12d", "234Y", "1:4w"
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"^(-?\d+)(:-?\d+)?[dDqQwWmMyY]$");
            return re.Match(val).Success;
        }

        /// <summary>
        /// Only the spaced form " - " marks a range, so a value such as "-12d" is not treated as
        /// one; GenerateArg tests for a relative date first anyway.
        /// </summary>
        private bool IsDateRange(string val)
        {
          return val.Contains(" - ");
        }

        // returns the pair startDate, endDate extracted from the argument val that is supposed to be a string of the form <start_date> - <end_date>
        private void SplitDateRange(string val, out string startDate, out string endDate)
        {
          const string dateRangeDelimiter = " - ";

          // Both outputs start empty so every return path leaves them assigned; an empty value
          // returns two empty strings.
          startDate = "";
          endDate = "";
          if (val.Length == 0)
            return;

          // Splits at the first delimiter only, so "A - B - C" gives start "A" and end "B - C";
          // the start is trimmed only when no delimiter is found.
          int delimiterIdx = val.IndexOf(dateRangeDelimiter);
          // Examples: "A" gives start "A"; " - B" gives end "B"; "A - " gives start "A" and an
          // empty end, because the index just past the delimiter equals the length.
          if (delimiterIdx < 0)
            // only one date; use it as the starting date
            startDate = val.Trim();
          else if (delimiterIdx == 0)
          {
            // there's no starting date
            if (delimiterIdx + dateRangeDelimiter.Length < val.Length)
              endDate = val.Substring(delimiterIdx + dateRangeDelimiter.Length);
          }
          else
          {
            // there is a starting date
            startDate = val.Substring(0, delimiterIdx);
            // is there an ending date?
            if (delimiterIdx + dateRangeDelimiter.Length < val.Length)
              endDate = val.Substring(delimiterIdx + dateRangeDelimiter.Length);
          }
        }

        /// <summary>
        /// Builds the item list in order: an optional email attachment item first, then one item
        /// per parameter, or two for a date range. The email item carries empty data; EMAIL_NONE
        /// and any unlisted email mode add nothing.
        /// </summary>
        private void GenerateArg(Strings dbs, SearchParameters sps)
        {
            INRSearchItemList2 srchList = new NRSearchItemListClass();
            int entries;
            switch (sps.SearchEmail)
            {
                case imSearchEmail.SEARCH_SUBJECT_W_ATTACHMENTS:
                    NRSearchItem srchItem = new NRSearchItemClass();
                    srchItem.ID = NRSearchItemType.NRSEARCH_EMAIL_INCLUDE_ATTACH;
                    srchItem.data = "";
                    srchList.Push(srchItem);
                    break;

                case imSearchEmail.SEARCH_SUBJECT_ONLY:
                    NRSearchItem srchItem1 = new NRSearchItemClass();
                    srchItem1.ID = NRSearchItemType.NRSEARCH_EMAIL_EXCLUDE_ATTACH;
                    srchItem1.data = "";
                    srchList.Push(srchItem1);
                    break;

                case imSearchEmail.EMAIL_NONE:
                    break;
            }
            // SearchParameters is indexed from 1, hence the loop bound entries + 1.
            entries = sps.Count;
            for (int SearchParamIndex = 1; SearchParamIndex < entries + 1; SearchParamIndex++)
            {
                IManProfileSearchParameter profParam = (IManProfileSearchParameter)sps.Item(SearchParamIndex);
                imProfileAttributeID attrID = profParam.Attribute;
                string attrValObtained = profParam.Value;
                // any date-type criterion must have a value associated with it, even an empty one because the value
                // is used to indicate what kind of comparison must be used
                NRSearchItem srchItem = new NRSearchItemClass();

                // check whether we have a relative date
                if (IsRelativeDate(attrValObtained))
                {
                    // A relative value keeps its text as data; for application, edited and custom
                    // 21 to 24 dates the type is swapped for its _REL variant, otherwise the
                    // mapped type is used unchanged.
                    NRSearchItemType SrchType = MapAttributeIDToSearchType(attrID);
                    if (SrchType == NRSearchItemType.NRSEARCH_APP_DATE)
                        srchItem.ID = NRSearchItemType.NRSEARCH_APP_DATE_REL;
                    else if (SrchType == NRSearchItemType.NRSEARCH_EDITED_DATE)
                        srchItem.ID = NRSearchItemType.NRSEARCH_EDITED_DATE_REL;
                    else if (SrchType == NRSearchItemType.NRSEARCH_CUSTOM21)
                        srchItem.ID = NRSearchItemType.NRSEARCH_CUSTOM21_DATE_REL;
                    else if (SrchType == NRSearchItemType.NRSEARCH_CUSTOM22)
                        srchItem.ID = NRSearchItemType.NRSEARCH_CUSTOM22_DATE_REL;
                    else if (SrchType == NRSearchItemType.NRSEARCH_CUSTOM23)
                        srchItem.ID = NRSearchItemType.NRSEARCH_CUSTOM23_DATE_REL;
                    else if (SrchType == NRSearchItemType.NRSEARCH_CUSTOM24)
                        srchItem.ID = NRSearchItemType.NRSEARCH_CUSTOM24_DATE_REL;
                    else
                        srchItem.ID = SrchType;
                    srchItem.data = attrValObtained;
                    srchList.Push(srchItem);
                }
                else if (IsDateRange(attrValObtained))
                {
                    string dateLower;
                    string dateHigher;

                    // Example: "A - " splits into "A" and "", and the empty upper side is then
                    // replaced with the fixed default below, so each range produces a lower item
                    // followed by an upper item.
                    SplitDateRange(attrValObtained, out dateLower, out dateHigher);

                    // An open side is filled with a fixed default so both items carry data.
                    if (dateLower.Length == 0)
                      dateLower = "01/01/1753";
                    if (dateHigher.Length == 0)
                      dateHigher = "12/30/9999";

                    // The lower bound uses the mapped type itself and is pushed before the upper
                    // bound.
                    srchItem.ID = MapAttributeIDToSearchType(attrID);
                    srchItem.data = dateLower;
                    srchList.Push(srchItem);
                    NRSearchItem srchItem1 = new NRSearchItemClass();
                    // The upper bound uses the _UP variant for application, edited and custom 21
                    // to 24 dates.
                    if (srchItem.ID == NRSearchItemType.NRSEARCH_APP_DATE)
                        srchItem1.ID = NRSearchItemType.NRSEARCH_APP_DATE_UP;
                    else if (srchItem.ID == NRSearchItemType.NRSEARCH_EDITED_DATE)
                        srchItem1.ID = NRSearchItemType.NRSEARCH_EDITED_DATE_UP;
                    else if (srchItem.ID == NRSearchItemType.NRSEARCH_CUSTOM21)
                        srchItem1.ID = NRSearchItemType.NRSEARCH_CUSTOM21_UP;
                    else if (srchItem.ID == NRSearchItemType.NRSEARCH_CUSTOM22)
                        srchItem1.ID = NRSearchItemType.NRSEARCH_CUSTOM22_UP;
                    else if (srchItem.ID == NRSearchItemType.NRSEARCH_CUSTOM23)
                        srchItem1.ID = NRSearchItemType.NRSEARCH_CUSTOM23_UP;
                    else if (srchItem.ID == NRSearchItemType.NRSEARCH_CUSTOM24)
                        srchItem1.ID = NRSearchItemType.NRSEARCH_CUSTOM24_UP;
                    srchItem1.data = dateHigher;
                    srchList.Push(srchItem1);
                }
                else
                {
                    // Any other value is passed on as written with the mapped type.
                    srchItem.ID = MapAttributeIDToSearchType(attrID);
                    srchItem.data = attrValObtained;
                    srchList.Push(srchItem);
                }
            }

			// ParseEntries turns the pushed items into the result whose Clause Refresh runs; it
			// receives the session's user ID and the raw email-types text along with fixed
			// arguments.
			m_Arg = srchList.ParseEntries(
                InternalContents.InternalSession.UserID,
                1,
                s_EmailTypesString,
                0,
                true,
                false,
                Com.Jaldenex.WorkSite.DmsCOM.NRProfileSearchExType.NRPE_NOPROFILE);
        }

        /// <summary>
        /// Each call rebuilds the collection from the cache; clearing first makes new results
        /// replace earlier ones instead of adding to them.
        /// </summary>
        public override void Refresh()
        {
			InternalContents.InternalClear();

            // The condition names DOCMASTER columns, but the local cache table is
            // DORVIZO_DOCMASTER, so the prefix is rewritten. An empty condition is rejected.
            String whereClause = m_Arg.Clause.Replace("DOCMASTER.", "DORVIZO_DOCMASTER.");

            if (whereClause.Length == 0)
            {
                throw new SearchException(SearchException.SearchErrors.InvalidParameters);
            }

			// Counts documents across all databases, because the row limit applies to the whole
			// result, not to each database.
			int totalDocsCount = 0;

			foreach (String dbName in m_DbList)
			{
				// The Database object is looked up by name so each Document is created against the
				// database it came from.
				Database db = InternalContents.Sessioned.Session.Databases.InternalItemByName(dbName);
				// The cache query gets the negation of the session's AllVersions flag and the
				// session row limit.
				IList<DORVIZO_DOCMASTER> docMaster = ImanDbUtils.searchDocuments(dbName, whereClause, 
                    !(InternalContents.Sessioned.Session.AllVersions),
                    InternalContents.Sessioned.Session.MaxRowsForSearch);

                if (docMaster != null)
				{
					foreach ( DORVIZO_DOCMASTER m in docMaster ) 
					{
                        
                        // DOCNUM and VERSION are converted to Int32 to identify the document.
                        Document d = Document.GetForWithRefresh(db, System.Convert.ToInt32(m.DOCNUM), System.Convert.ToInt32(m.VERSION));

						InternalContents.InternalAdd(d);

						totalDocsCount++;
						// Example with a limit of 100: 60 rows from the first database and 70 from
						// the second add 60 and then 40 documents, after which this break and the
						// outer one end the search.
						if (totalDocsCount >= InternalContents.Sessioned.Session.MaxRowsForSearch)
							break;
					}

					// Take into account, that maxRows is not specified.
					// In that case Offsite does not have better way to understand the reason of break in while loop - either overflow or not. 
                    InternalContents.Overflow = (InternalContents.Count >= InternalContents.Sessioned.Session.MaxRowsForSearch);
				}

				// The outer check keeps the remaining databases from being queried once the limit
				// is reached inside the inner loop.
				if (totalDocsCount >= InternalContents.Sessioned.Session.MaxRowsForSearch)
					break;
			}
		}

        public override void Clear()
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        public override void Add(Content contentToAdd)
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        public override void Remove(Content contentToRemove)
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        public override void Remove(int OneBasedIndexToRemove)
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        /// <summary>
        /// No imContentsOp is permitted, matching the edit members above that throw.
        /// </summary>
        public override bool IsOperationAllowed(imContentsOp op)
        {
            return false;
        }

    }
}

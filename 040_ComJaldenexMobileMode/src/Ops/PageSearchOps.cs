/*
 * Runs a profile search against the local cache and fills a folder collection with the pages it
 * finds. The constructor reads the session's Email Types setting, records the database names and
 * turns each search parameter into one or more search items, so the parsed clause is ready in
 * m_Arg before Refresh is called. Refresh rewrites that clause to the cached table name, runs it
 * on each recorded database under the session's row limit and adds one workspace per returned
 * page. Date values get special handling: a relative date swaps in another item ID, and a range
 * becomes a start item and an end item.
 */
using System;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using System.Collections;
using System.Text.RegularExpressions;
using Com.Jaldenex.MobileMode.OffSite;

namespace Com.Jaldenex.MobileMode.Ops
{
	public class PageSearchOps : FoldersOpsBase
	{	
		log4net.ILog log;
		/// <summary>
		/// Parsed search built once by GenerateArg; Refresh reads its Clause on every call.
		/// </summary>
		private INRSearchItemListResult m_Arg;
        /// <summary>
        /// Database names copied from the constructor's Strings, searched in this order by Refresh.
        /// </summary>
        private List<string> m_DbList;
        /// <summary>
        /// Raw comma-separated Email Types setting, passed unchanged to ParseEntries.
        /// </summary>
        private String s_EmailTypesString = "";
        /// <summary>
        /// The same setting split into tokens; null when the setting holds no token.
        /// </summary>
        private string[] s_EmailTypes;
        private Com.Jaldenex.MobileMode.Mixins.Sessioned m_Sessioned = null;

		/// <summary>
		/// Order matters here. m_Sessioned must exist before PopulateEmailTypes reads the settings,
		/// and s_EmailTypesString must be filled before GenerateArg passes it to ParseEntries.
		/// </summary>
		public PageSearchOps(Session sess, Strings dbs, SearchParameters sps)
		{
            log = log4net.LogManager.GetLogger(typeof(PageSearchOps));
			m_DbList = new List<string>();
            m_Sessioned = new Com.Jaldenex.MobileMode.Mixins.Sessioned(sess);
			this.PopulateEmailTypes();

            // Strings is indexed from 1, so the loop runs from 1 to Count inclusive.
            for (int i = 1; i <= dbs.Count; i++)
            {
                string dbName = dbs.ItemByIndex(i);
                m_DbList.Add(dbName);
            }
            this.GenerateArg(dbs, sps);
		}

        private void PopulateEmailTypes()
        {
            // When the DMS returns no settings this throws SessionSettingsError1, so the
            // constructor fails instead of building a search without email types.
            SessionSettings sessionSettings = m_Sessioned.DMS.GetRegistrySettings(m_Sessioned.Session);

            if (sessionSettings == null)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("sessionSettings is null, cannot populate s_EmailTypes");
                }
                throw new ApplicationStateException(ApplicationStateException.AppStates.SessionSettingsError1);
            }
            s_EmailTypesString = sessionSettings.AdditionalProperties.ItemByName("Email Types").Value;
            s_EmailTypes = GetStringArrayFromDelimitedString(s_EmailTypesString, ',');
        }

        /// <summary>
        /// Splits on a single delimiter character. Empty tokens between adjacent delimiters are
        /// kept, but the empty tail after a trailing delimiter is dropped, so "a,,b," gives ["a",
        /// "", "b"]. Returns null rather than an empty array when no token is found, for example
        /// for "".
        /// </summary>
        private string[] GetStringArrayFromDelimitedString(string delimitedString, char delimiter)
        {
            ArrayList T = new ArrayList();
            string value = "";
            int i;

            for (i = 0; i < delimitedString.Length; i++)
            {
                char c = delimitedString[i];
                if (c == delimiter)
                {
                    T.Add(value);
                    value = "";
                }
                else
                {
                    value += c.ToString();
                }
            }
            // After the loop i always equals Length, so this adds the last token only when it is
            // non-empty.
            if ((i == delimitedString.Length) && (value.Length > 0))
            {
                T.Add(value);
            }
            if (T.Count == 0)
            {
                return null;
            }
            else
            {
                string[] R = new string[T.Count];
                for (int j = 0; j < T.Count; j++)
                {
                    R[j] = (string)T[j];
                }
                return R;
            }
        }

        /*
         *    Check primary attribuet maps' types into searchtype
         */
        private NRSearchItemType MapAttributeIDToSearchType(imProfileAttributeID attid1)
        {
            // The cast between the two enums keeps the numeric value. Any attribute not listed
            // below falls through to cSI_NAME.
            AttributeID aid1 = (AttributeID)attid1;

        switch (aid1)
        {
                case AttributeID.cAbstract:
                    return NRSearchItemType.cSI_ABSTRACT;

                case AttributeID.cAuthor:
                    return NRSearchItemType.cSI_AUTHOR;

                case AttributeID.cAuthors:
                    return NRSearchItemType.cSI_AUTH;

                case AttributeID.cCheckinDate:
                    return NRSearchItemType.cSI_CHECK_IN_DATE;

                case AttributeID.cModifiedDate:
                    return NRSearchItemType.cSI_MODIFIED;

                case AttributeID.cAccessDate:
                    return NRSearchItemType.cSI_ACCESS_DATE;

                case AttributeID.cCreationDate:
                    return NRSearchItemType.cSI_CREATION_DATE;

                case AttributeID.cCustom1:
                    return NRSearchItemType.cSI_CUSTOM1;

                case AttributeID.cCustom2:
                    return NRSearchItemType.cSI_CUSTOM2;

                // cDocType and cFileTypeName both map to cSI_FILE_TYPE, just as cEmailCC and
                // cEmailCCList both map to cSI_CC.
                case AttributeID.cDocType:
                    return NRSearchItemType.cSI_FILE_TYPE;

                case AttributeID.cDocTypist:
                    return NRSearchItemType.cSI_TYPIST;

                case AttributeID.cEmailDate:
                    return NRSearchItemType.cSI_EMAIL_DATE;

                case AttributeID.cComment:
                    return NRSearchItemType.cSI_COMMENT;

                case AttributeID.cFullText1:
                    return NRSearchItemType.cSI_FULLTEXT1;

                case AttributeID.cFullText2:
                    return NRSearchItemType.cSI_FULLTEXT2;

                case AttributeID.cFullText3:
                    return NRSearchItemType.cSI_FULLTEXT3;

                case AttributeID.cFullText4:
                    return NRSearchItemType.cSI_FULLTEXT4;

                case AttributeID.cEmailFrom:
                    return NRSearchItemType.cSI_FROM;

                case AttributeID.cEmailTo:
                    return NRSearchItemType.cSI_TO;

                case AttributeID.cEmailCC:
                    return NRSearchItemType.cSI_CC;

                case AttributeID.cAttributes:
                    return NRSearchItemType.cSI_ATTRIBUTES;

                case AttributeID.cClient:
                    return NRSearchItemType.cSI_CLIENT;

                case AttributeID.cClientName:
                    return NRSearchItemType.cSI_CLIENT_MNAME;

                case AttributeID.cDescription:
                    return NRSearchItemType.cSI_DESCRIPTION;

                case AttributeID.cDocNumber:
                    return NRSearchItemType.cSI_DOCNUM;

                case AttributeID.cAppName:
                    return NRSearchItemType.cSI_FILE_APPLICATION;

                case AttributeID.cFileAuthorName:
                    return NRSearchItemType.cSI_FILE_AUTH;

                case AttributeID.cFileDate:
                    return NRSearchItemType.cSI_FILE_CREATED;

                case AttributeID.cFileTypeName:
                    return NRSearchItemType.cSI_FILE_TYPE;

                case AttributeID.cEmailCCList:
                    return NRSearchItemType.cSI_CC;

                case AttributeID.cEmailAttachments:
                    return NRSearchItemType.cSI_ATTACHMENT;

                case AttributeID.cEmailReceivedDate:
                    return NRSearchItemType.cSI_EMAIL_RE_DATE;

                case AttributeID.cEmailSentDate:
                    return NRSearchItemType.cSI_EMAIL_SD_DATE;

                case AttributeID.cEmailImportance:
                    return NRSearchItemType.cSI_IMPORTANCE;

                case AttributeID.cLibrary:
                    return NRSearchItemType.cSI_LIBRARY;

                case AttributeID.cLastRevision:
                    return NRSearchItemType.cSI_VERSION;

                case AttributeID.cMatter:
                    return NRSearchItemType.cSI_MATTER;

                case AttributeID.cMatterName:
                    return NRSearchItemType.cSI_MATTER_MNAME;

                case AttributeID.cTitle:
                    return NRSearchItemType.cSI_NAME;

                case AttributeID.cOperator:
                    return NRSearchItemType.cSI_OPERATOR;

                case AttributeID.cOut:
                    return NRSearchItemType.cSI_OUT;

                case AttributeID.cPath:
                    return NRSearchItemType.cSI_PATH;

                case AttributeID.cProtected:
                    return NRSearchItemType.cSI_PROTECTED;

                case AttributeID.cRecordQuery:
                    return NRSearchItemType.cSI_SQL_QUERY;

                case AttributeID.cEmailSubject:
                    return NRSearchItemType.cSI_SUBJECT;

                case AttributeID.cTestDocument:
                    return NRSearchItemType.cSI_TEST;

                case AttributeID.cWisewords:
                    return NRSearchItemType.cSI_WISE;

                default:
                    return NRSearchItemType.cSI_NAME;
            }
        }

        private Boolean IsRelativeDate(string val)
        {
            // Matches an optional minus sign and digits, then an optional colon with a second
            // signed number, then one of the letters d, q, w, m or y in either case. For example,
            // "-7d" and "-1:0M" match, while "7 days" does not.
            System.Text.RegularExpressions.Regex reg =
               new System.Text.RegularExpressions.Regex(@"^(-?\d+)(:-?\d+)?[dDqQwWmMyY]$");
            return reg.Match(val).Success;
        }

        private Boolean IsDateRange(string val)
        {
            // Only a hyphen with a space on each side marks a range, so "1-2" is not treated as
            // one.
            return val.Contains(" - ");
        }

        /// <summary>
        /// Splits on the first " - ". For example, "x - y" gives ("x", "y"), " - y" gives ("", "y")
        /// and "x - " gives ("x", ""). Without the delimiter, the whole trimmed value becomes
        /// startDate, and an empty value leaves both parts empty. Only that no-delimiter case
        /// trims.
        /// </summary>
        private void SplitDateRange(string val, out string startDate, out string endDate)
        {
            string delim = " - ";
            startDate = "";
            endDate = "";


            if (val.Length == 0)
                return;

            int index = val.IndexOf(delim);
            if (index < 0)
            {
                startDate = val.Trim();
                return;
            }

            if (index == 0)
            {
                if ((index + delim.Length) < val.Length)
                {
                    endDate = val.Substring(index + delim.Length);
                }
                else
                {
                    return;
                }
            }
            else
            {
                startDate = val.Substring(0, index);
                if ((index + delim.Length) < val.Length)
                {
                    endDate = val.Substring(index + delim.Length);
                }
            }
        }

        private void GenerateArg(Strings dbs, SearchParameters sps)
        {
            INRSearchItemList2 list = new NRSearchItemListClass();

            // See if user supplied additional email search criteria - if so, push it onto the search
            switch (sps.SearchEmail)
            {
                case imSearchEmail.imSEARCH_CC:
                    NRSearchItem cc = new NRSearchItemClass();
                    cc.ID = NRSearchItemType.cSI_CC;
                    // The email item is pushed with empty data, ahead of every parameter item.
                    cc.data = "";
                    list.Push(cc);
                    break;

                case imSearchEmail.imSEARCH_TO:
                    NRSearchItem to = new NRSearchItemClass();
                    to.ID = NRSearchItemType.cSI_TO;
                    to.data = "";
                    list.Push(to);
                    break;

                default:
                    break;
            }


            int cnt = sps.Count;

            // Parameters are 1-based. Each one normally yields one item, but a date range yields
            // two.
            for (int i = 1; i < cnt+1; i++)
            {
                IManProfileSearchParameter param = (IManProfileSearchParameter)sps.Item(i);

                imProfileAttributeID attid = param.Attribute;
                string val = param.Value;

                NRSearchItem item = new NRSearchItemClass();

                // This check runs before IsDateRange, so a value such as "-7d" never reaches the
                // range split.
                if (IsRelativeDate(val))
                {
                    // For the six date search types, a relative value replaces the mapped ID with
                    // a fixed numeric ID. Any other attribute keeps its mapped ID, and the raw
                    // value is passed on unchanged.
                    NRSearchItemType sit = this.MapAttributeIDToSearchType(attid);
                    if (sit == NRSearchItemType.cSI_CHECK_IN_DATE)
                    {
                        item.ID = (NRSearchItemType)651;
                    }
                    else if (sit == NRSearchItemType.cSI_MODIFIED)
                    {
                        item.ID = (NRSearchItemType)650;
                    }
                    else if (sit == NRSearchItemType.cSI_ACCESS_DATE)
                    {
                        item.ID = (NRSearchItemType)652;
                    }
                    else if (sit == NRSearchItemType.cSI_CREATION_DATE)
                    {
                        item.ID = (NRSearchItemType)653;
                    }
                    else if (sit == NRSearchItemType.cSI_EMAIL_DATE)
                    {
                        item.ID = (NRSearchItemType)654;
                    }
                    else if (sit == NRSearchItemType.cSI_FILE_CREATED)
                    {
                        item.ID = (NRSearchItemType)655;
                    } 
                    else
                    {
                        item.ID = sit;
                    }
                    item.data = val;
                    list.Push(item);
                }
                else if (IsDateRange(val))
                {
                    string startDate = "";
                    string endDate = "";
                    this.SplitDateRange(val, out startDate, out endDate);

                    // A missing bound becomes a fixed literal date. For example, " - x" searches
                    // from "01/01/1753" up to "x".
                    if (startDate.Length == 0)
                        startDate = "01/01/1753";
                    if (endDate.Length == 0)
                        endDate = "12/30/9999";

                    // The start item carries the attribute's mapped ID and the start date.
                    item.ID = this.MapAttributeIDToSearchType(attid);
                    item.data = startDate;
                    list.Push(item);

                    // The end item gets a separate numeric ID chosen from the start item's date
                    // type and carries endDate.
                    NRSearchItem itemEnd = new NRSearchItemClass();
                    if (item.ID == NRSearchItemType.cSI_CHECK_IN_DATE)
                    {
                        itemEnd.ID = (NRSearchItemType)15;
                    }
                    else if (item.ID == NRSearchItemType.cSI_MODIFIED)
                    {
                        itemEnd.ID = (NRSearchItemType)13;
                    }
                    else if (item.ID == NRSearchItemType.cSI_ACCESS_DATE)
                    {
                        itemEnd.ID = (NRSearchItemType)36;
                    }
                    else if (item.ID == NRSearchItemType.cSI_CREATION_DATE)
                    {
                        itemEnd.ID = (NRSearchItemType)38;
                    }
                    else if (item.ID == NRSearchItemType.cSI_EMAIL_DATE)
                    {
                        itemEnd.ID = (NRSearchItemType)40;
                    }
                    else if (item.ID == NRSearchItemType.cSI_FILE_CREATED)
                    {
                        itemEnd.ID = (NRSearchItemType)42;
                    }
                    itemEnd.data = endDate;
                    list.Push(itemEnd);
                }
                else
                {
                    item.ID = this.MapAttributeIDToSearchType(attid);
                    item.data = val;
                    list.Push(item);
                }
            }

            // Builds the parsed search from every pushed item. The result, including its Clause,
            // stays in m_Arg for every later Refresh.
            m_Arg = list.ParseEntries(m_Sessioned.Session.UserID, 1, s_EmailTypesString,
                0,
                true, false, (NRProfileSearchExType)1);
        }

		internal override void Refresh()
		{
			// Each Refresh starts from an empty collection and reuses the clause parsed once in
			// the constructor.
			InternalFolders.InternalClear();
			
			// The clause is rewritten to the local table name DORVIZO_DOCMASTER before it runs
			// against the cache; an empty clause throws InvalidParameters.
			String clause = m_Arg.Clause.Replace("DOCMASTER.", "DORVIZO_DOCMASTER.");
			if (clause.Length == 0) 
				throw new SearchException(SearchException.SearchErrors.InvalidParameters);

			// Results from every database accumulate in the one folder collection.
			foreach (string dbName in m_DbList)
			{
                Database db = m_Sessioned.Session.Databases.InternalItemByName(dbName);
				// The row limit is passed to each database's search separately.
				foreach ( ImanDbUtils.Page p in ImanDbUtils.searchPages(dbName, clause, m_Sessioned.Session.MaxRowsForSearch) )
					InternalFolders.InternalAdd(WorkspaceCoclass.GetFor(db, p.profile, p.folder));
                // Recomputed after each database from the running total. For example, 30 pages
                // from each of two databases against a limit of 50 leaves Overflow true after the
                // second database.
                InternalFolders.Overflow = (InternalFolders.Count >= m_Sessioned.Session.MaxRowsForSearch);
			}
		}
	}
}

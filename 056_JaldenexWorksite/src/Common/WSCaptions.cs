/*
 * Supplies display captions and value kinds for profile attribute ids, choosing among the
 * database's own attribute captions, fixed localized captions and email-view captions. A static
 * constructor fills two shared tables once, when the type is first used. One gives each known
 * attribute id its CaptionDataTypes value. The other holds localized email-view captions keyed by
 * attribute id, built from a custom-fields map in the local machine registry, or from fixed
 * defaults when neither registry key exists. An instance holds only a database and a view type: a
 * caller sets Database (or passes a database) and ViewType, then asks for one caption or for all
 * of them. GetAllCaptions repeats the single-id lookup for every id in the data-type table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Jaldenex.Worksite.Common
{
	/// <summary>
	/// Summary description for WSCaptions.
	/// </summary>
	public class WSCaptions
	{
		/// <summary>
		/// Value kind for each attribute id this class knows. Its keys are the ids GetAllCaptions
		/// walks, and a lookup of any id outside them, such as 55 or 90, throws
		/// KeyNotFoundException. initMaps fills it once and later code only reads it, and all
		/// instances share it.
		/// </summary>
		static Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, CaptionDataTypes > attributeIDs =  new Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, CaptionDataTypes >();
		/// <summary>
		/// Maps a registry value name to its localized caption. Its six keys are the only value
		/// names the registry loop can resolve, and the default branches read captions from it by
		/// the same names, so it must be filled before either of them runs.
		/// </summary>
		static Dictionary<string, string> emailFieldsMap = new Dictionary<string,string>();
		/// <summary>
		/// Email-view captions keyed by attribute id. GetCaptionFromProfileAttributeID reads it
		/// only when ViewType is EmailView, and in that view an id present here also makes the
		/// method pass over the server caption.
		/// </summary>
		static Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string> emailViewFieldMapping = new Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string>();
		/// <summary>
		/// Registry path under the local machine hive that is tried first for the custom fields
		/// map. Its value names must match the keys of emailFieldsMap, and its values must hold
		/// decimal numbers.
		/// </summary>
		public static string KEY_MAILSITE_CUSTFIELDSMAP = @"SOFTWARE\Jaldenex\WorkSite\8.0\Integration\Custom Fields Map";
		/// <summary>
		/// Fallback path, read only when the first key cannot be opened. If neither key opens, the
		/// fixed default email captions are used instead.
		/// </summary>
		public static string KEY_CLIENT_CUSTFIELDSMAP = @"SOFTWARE\Jaldenex\WorkSite\Client\Integration\Custom Fields Map";


        /// <summary>
        /// Value kind returned with a caption. The first eight members count up from zero, so
        /// DataType_NOTHING is 7, List is 8 and Customer is 11. Text, Date and Unspecified are
        /// aliases equal to DataType_BSTR, DataType_DATE and DataType_NOTHING, so they compare
        /// equal to those members and cannot appear as separate case labels in one switch.
        /// </summary>
        public enum CaptionDataTypes
        {
            DataType_BSTR = 0,
            DataType_I4,
            DataType_DISPATCH,
            DataType_DATE,
            DataType_TIME,
            DataType_BOOL,
            DataType_SIZE,
            DataType_NOTHING,
            List,
            Discussion,
            Options,
            Customer,
            Text = DataType_BSTR,
            Date = DataType_DATE,
            Unspecified = DataType_NOTHING
        };

        /// <summary>
        /// Selects which caption rules apply. DocumentView and Professional share the value 0 with
        /// DocView, and WorkspaceView shares 2 with WorkSpaceView. A new instance starts at 0. Only
        /// WorkSpaceView and EmailView change the lookup; any other value, Casual included, takes
        /// the default path.
        /// </summary>
        public enum ViewTypes
        {
            DocView = 0,
            EmailView,
            WorkSpaceView,
            Casual,
            DocumentView = DocView,
            WorkspaceView = WorkSpaceView,
            Professional = DocView
        };

		/// <summary>
		/// Database used by the overloads that take no database argument. It stays null until the
		/// Database property is set, and those overloads throw ArgumentNullException while it is
		/// null.
		/// </summary>
		Com.Jaldenex.WorkSite.weldaVo.IManDatabase _iManDB;
		ViewTypes _viewType;

		/// <summary>
		/// Runs once before the first use of the type. An exception escaping either call would make
		/// the type unusable, which is why the email-table build swallows its own failures.
		/// </summary>
		static WSCaptions()
		{
			initMaps();
			initEmailViewFieldMapping();
		}

		/// <summary>
		/// Registers the value kind for each known attribute id: 0 to 54 in order, then 60 to 85,
		/// then 89 and 96 to 111. Ids 55–59, 86–88 and 90–95 are left out, so caption and data-type
		/// lookups fail for them. Dictionary.Add throws on a repeated key, so listing an id twice
		/// here would make the static constructor fail.
		/// </summary>
		static void initMaps() 
        {
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)0, WSCaptions.CaptionDataTypes.DataType_DISPATCH);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)1, WSCaptions.CaptionDataTypes.DataType_I4);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)2, WSCaptions.CaptionDataTypes.DataType_I4);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)3, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)4, WSCaptions.CaptionDataTypes.DataType_DISPATCH);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)5, WSCaptions.CaptionDataTypes.DataType_DISPATCH);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)6, WSCaptions.CaptionDataTypes.DataType_DISPATCH);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)7, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)8, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)9, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)10, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)11, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)12, WSCaptions.CaptionDataTypes.DataType_I4);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)13, WSCaptions.CaptionDataTypes.DataType_SIZE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)14, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)15, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)16, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)17, WSCaptions.CaptionDataTypes.DataType_I4);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)18, WSCaptions.CaptionDataTypes.DataType_DISPATCH);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)19, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)20, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)21, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)22, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)23, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)24, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)25, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)26, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)27, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)28, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)29, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)30, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)31, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)32, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)33, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)34, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)35, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)36, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)37, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)38, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)39, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)40, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)41, WSCaptions.CaptionDataTypes.DataType_I4);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)42, WSCaptions.CaptionDataTypes.DataType_I4);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)43, WSCaptions.CaptionDataTypes.DataType_I4);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)44, WSCaptions.CaptionDataTypes.DataType_I4);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)45, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)46, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)47, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)48, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)49, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)50, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)51, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)52, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)53, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)54, WSCaptions.CaptionDataTypes.DataType_BSTR);
			// Ids 60–71 are the ids the caption lookup redirects onto 25–36. Every id from 60 to
			// 80 is stored as DataType_BSTR.
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)60, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)61, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)62, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)63, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)64, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)65, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)66, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)67, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)68, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)69, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)70, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)71, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)72, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)73, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)74, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)75, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)76, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)77, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)78, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)79, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)80, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)81, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)82, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)83, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)84, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)85, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)89, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)96, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)97, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)98, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)99, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)100, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)101, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)102, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)103, WSCaptions.CaptionDataTypes.DataType_BOOL);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)104, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)105, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)106, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)107, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)108, WSCaptions.CaptionDataTypes.DataType_BSTR);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)109, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)110, WSCaptions.CaptionDataTypes.DataType_DATE);
			attributeIDs.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)111, WSCaptions.CaptionDataTypes.DataType_BOOL);
		}
					    
		/// <summary>
		/// Returns the stored value kind for an id. An id not added by initMaps throws
		/// KeyNotFoundException instead of yielding a default.
		/// </summary>
		public static CaptionDataTypes GetAttributeDataType(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID id)
		{
			return attributeIDs[id];
		}

        /// <summary>
        /// Builds the email-view captions. If a custom fields map exists in the registry, each
        /// value holding 13–16 or 21–24 assigns the caption named by the value's name to the
        /// attribute id derived from that number. Any required number the registry did not supply
        /// then gets its default. Without a registry key, the six defaults are set directly. Any
        /// exception stops the work where it is and is swallowed, leaving whatever entries were
        /// already set.
        /// </summary>
        private static void initEmailViewFieldMapping()
        {
            try
            {
                // These keys are the exact value names expected under the custom fields map. The
                // registry loop looks names up here with the default comparer, so the match is
                // case-sensitive.
                emailFieldsMap["From"] = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EMAIL_FROM;
                emailFieldsMap["To"] = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EMAIL_TO;
                emailFieldsMap["CC"] = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EMAIL_CC;
                emailFieldsMap["BCC"] = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EMAIL_BCC;
                emailFieldsMap["Send Time"] = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EMAIL_SENT;
                emailFieldsMap["Receive Time"] = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EMAIL_RECEIVED;

                // Set before the registry is read. The registry pass never overwrites it, because
                // that pass writes only ids 37–40 and 45–48.
                emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)3] = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EMAIL_SUBJECT;  // Subject ID

                // OpenSubKey returns null when the key does not exist, which is what triggers the
                // fallback path and then the defaults branch.
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KEY_MAILSITE_CUSTFIELDSMAP);
                if (registryKey == null)
                {
                    registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KEY_CLIENT_CUSTFIELDSMAP);
                }

                // Numbers that must end up covered. They are kept as strings so they compare
                // directly with the registry strings collected below.
                System.Collections.ArrayList listShouldContain = new System.Collections.ArrayList();
                LoadRequiredValues(listShouldContain);

                // Registry numbers actually applied, kept in the same string form the registry
                // returned them.
                System.Collections.ArrayList listActuallyContain = new System.Collections.ArrayList();

                // With a registry map, the defaults only fill gaps, and registry entries win for
                // any number they supply.
                if (registryKey != null)
                {
                    // Each value name is a caption key such as "From", and its data is the number
                    // that picks the target attribute id.
                    string[] mappingProperties = registryKey.GetValueNames();
                    // Update the emailViewFieldMapping based on the mapping in the registry

                    string strVal = string.Empty;
                    int iValueID;
                    for (int i = 0; i < mappingProperties.GetLength(0); i++)
                    {
                        // GetValue returns 10 if the value has vanished by the time it is read; 10
                        // lies outside both accepted ranges and is ignored. The next step throws
                        // FormatException on non-numeric data, which ends the whole build through
                        // the outer catch.
                        strVal = System.Convert.ToString(registryKey.GetValue(mappingProperties[i], 10));

                        // Only deal with values in the range 13-16 and 21-24 
                        iValueID = System.Convert.ToInt32(strVal, 10);

                        // Numbers 17–20 fall between the two ranges and are skipped, as is any
                        // other number.
                        if ((iValueID >= 13 && iValueID <= 16) || (iValueID >= 21 && iValueID <= 24))
                        {
                            Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attributID = GetAttributIdFromValId(iValueID);
                            // For example, a value named "To" that holds 15 gives attribute id 39
                            // the To caption. A value name that is not one of the six keys of
                            // emailFieldsMap throws KeyNotFoundException here, which ends the
                            // build before any defaults are filled.
                            emailViewFieldMapping[attributID] = emailFieldsMap[mappingProperties[i]];
                            // Records the raw string so that the default pass knows this number
                            // was supplied.
                            listActuallyContain.Add(strVal);
                        }
                    }

                    // For the ones that have not been updated, update with default
                    for (int i = 0; i < listShouldContain.Count; i++)
                    {
                        string strValShouldContain = (string)listShouldContain[i];
                        // ArrayList.Contains compares by string equality, so a number counts as
                        // supplied only when it was stored exactly as "13", "14" and so on.
                        if (!listActuallyContain.Contains(strValShouldContain))
                        {
                            // LoadDefaultValues has cases only for 13–16, 21 and 22, so a missing
                            // 23 or 24 leaves ids 47 and 48 without an email caption.
                            LoadDefaultValues(strValShouldContain);
                        }
                    }
                }
                else
                {
                    // Populate defaults -- use static Email Column Captions
                    emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)37] = emailFieldsMap["From"];
                    emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)38] = emailFieldsMap["To"];
                    emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)39] = emailFieldsMap["CC"];
                    emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)40] = emailFieldsMap["BCC"];
                    emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)45] = emailFieldsMap["Send Time"];
                    emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)46] = emailFieldsMap["Receive Time"];
                }
            }
            catch
            {
            }
        }

        /***************************************************************************
        * LoadRequiredValues - Populates valueIDs into a list
        * -------------------------------------------------------------------------
        * Parameters:
        *		listShouldContain [obj.]
        *			- List of value id, which would be enough to populate the email view. 
        * 			
        * -------------------------------------------------------------------------
        * Returns:
        *		void
        ***************************************************************************/
        private static void LoadRequiredValues(System.Collections.ArrayList listShouldContain)
        {
            // All value IDs should be present
            listShouldContain.Add("13");   // From 
            // The entries are strings because initEmailViewFieldMapping compares them with the raw
            // registry strings. There are eight of them, two more than LoadDefaultValues can fill.
            listShouldContain.Add("14");   // To 
            listShouldContain.Add("15");   // CC
            listShouldContain.Add("16");   // BCC
            listShouldContain.Add("21");   // Send Time
            listShouldContain.Add("22");   // Receive Time 
            listShouldContain.Add("23");   // Message Size
            listShouldContain.Add("24");   // Attachment
        }

        /***************************************************************************
        * LoadDefaultValues - Populates default valueIDs into the hashmap
        * -------------------------------------------------------------------------
        * Parameters:
        *		strVal [in]
        *			- ValueID to mapped to default value.
        * 			
        * -------------------------------------------------------------------------
        * Returns:
        *		void
        ***************************************************************************/
        private static void LoadDefaultValues(string strVal)
        {
            // Each supported number sets the same id and caption that the registry-less branch
            // would set; for example, "21" gives id 45 the Send Time caption. Any other string,
            // "23" and "24" included, changes nothing.
            try
            {
                switch (strVal)
                {
                    case "13":
                        emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)37] = emailFieldsMap["From"];
                        break;
                    case "14":
                        emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)38] = emailFieldsMap["To"];
                        break;
                    case "15":
                        emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)39] = emailFieldsMap["CC"];
                        break;
                    case "16":
                        emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)40] = emailFieldsMap["BCC"];
                        break;
                    case "21":
                        emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)45] = emailFieldsMap["Send Time"];
                        break;
                    case "22":
                        emailViewFieldMapping[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)46] = emailFieldsMap["Receive Time"];
                        break;
                }
            }
            catch
            {
            }
        }

        /***************************************************************************
        * GetAttributIdFromValId - Returns the profile attribute for a valueID
        * -------------------------------------------------------------------------
        * Parameters:
        *		valID [in]
        *			- ValueID to mapped to Profile attribute. 
        * 			
        * -------------------------------------------------------------------------
        * Returns:
        *		imProfileAttributeID
        ***************************************************************************/
        private static Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID GetAttributIdFromValId(int valID)
        {
            // Starts at 37 so that a number outside the switch still yields an id. The only caller
            // passes numbers already checked against 13–16 and 21–24, and each of those has a
            // case. The mapping adds 24 to the number: 13–16 become 37–40 and 21–24 become 45–48.
            Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)37; // default to From ID

            try
            {
                switch (valID)
                {
                    case 13:
                        attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)37;
                        break;
                    case 14:
                        attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)38;
                        break;
                    case 15:
                        attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)39;
                        break;
                    case 16:
                        attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)40;
                        break;
                    case 21:
                        attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)45;
                        break;
                    case 22:
                        attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)46;
                        break;
                    case 23:
                        attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)47;
                        break;
                    case 24:
                        attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)48;
                        break;
                }
            }
            catch
            {
            }

            return attribID;
        }

        /// <summary>
        /// Database used by the overloads that have no database parameter. It may be replaced at
        /// any time and is read again on each call.
        /// </summary>
        public Com.Jaldenex.WorkSite.weldaVo.IManDatabase Database
        {
            set
            {
                _iManDB = value;
            }
            get
            {
                return _iManDB;
            }
        }

        /// <summary>
        /// Chooses the caption rules for later lookups. This is instance state, so two instances
        /// with different view types can give different captions for the same id.
        /// </summary>
        public ViewTypes ViewType
        {
            set
            {
                _viewType = value;
            }
            get
            {
                return _viewType;
            }
        }

        public bool GetAllCaptions(out Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string > CaptionMap)
        {
            // Uses the Database property, so this throws ArgumentNullException if that property
            // was never set.
            return GetAllCaptions(_iManDB, out CaptionMap);
        }

		/// <summary>
		/// Builds a caption for every id in the data-type table, using this instance's ViewType. An
		/// id whose lookup returns false is still added, with an empty or null caption.
		/// </summary>
		public bool GetAllCaptions(Com.Jaldenex.WorkSite.weldaVo.IManDatabase db, out Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string > CaptionMap)
        {
            // A null database throws instead of returning false, so the false result comes only
            // from failures further in.
            if (db == null)
            {
                throw new ArgumentNullException("IManDatabase db", "Either pass in a valid IManDatabase or set the Database property");
            }

            // Created before the try, so on failure the caller receives the entries added so far
            // along with a false result.
            CaptionMap = new Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID,string>();

            try
            {
                string strCaption;
                CaptionDataTypes lDataType;

				foreach (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID id in attributeIDs.Keys )
                {
					// The bool result is ignored. A false lookup leaves strCaption empty on the
					// exception path, or empty or null when no step found a caption.
					GetCaptionFromProfileAttributeID(db, id, out strCaption, out lDataType);
					// Add would throw on a repeated id, but the ids come from a dictionary's keys
					// and are therefore distinct.
					CaptionMap.Add(id, strCaption);
                }
            }
            catch
            {
                // Reached only when something outside the inner method's own catch throws. Per-id
                // failures are absorbed by the inner method and never reach this point.
                return false;
            }

            return true;
        }

		public bool GetCaptionFromProfileAttributeID(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID lProfileExID,
			out string strCaption,
			out WSCaptions.CaptionDataTypes lDataType)
		{
			// Delegates using the Database property, so this throws ArgumentNullException while
			// that property is unset.
			return GetCaptionFromProfileAttributeID(_iManDB, lProfileExID, out strCaption, out lDataType);
		}

		//Gets the caption and format type for the IManProfileAttribute ID supplied.
		public bool GetCaptionFromProfileAttributeID(Com.Jaldenex.WorkSite.weldaVo.IManDatabase db,
													  Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID lProfileExID,
													  out string strCaption,
													  out WSCaptions.CaptionDataTypes lDataType)
		{
			// Steps, in order. First, read the server caption and return it, unless it is empty or
			// email view has its own caption for the id. Otherwise, use a fixed localized caption
			// for many ids, or redirect some ids to another id with a description suffix. Next,
			// apply the workspace owner caption or the email-view caption. Finally, read the
			// server caption for the possibly redirected id. The method returns false with
			// DataType_NOTHING when no step yields a caption or anything throws.
			if (db == null)
			{
				throw new ArgumentNullException("IManDatabase db", "Either pass in a valid IManDatabase or set the Database property");
			}

			try
			{
				Com.Jaldenex.WorkSite.weldaVo.IManAttributeDefinitions manAttributes;
				// Both server reads below go through this collection. An exception from ItemByID
				// itself is not caught locally; it ends in the outer catch with a false result.
				manAttributes = db.AttributeDefinitions;

				// Suffix appended, after a space, to the caption of a redirected id. Only the
				// redirect cases in the switch set it.
				string strAux = string.Empty;

				// Get the ProfileDefinition attribute definition
				Com.Jaldenex.WorkSite.weldaVo.IManAttributeDefinition lManADef = manAttributes.ItemByID(lProfileExID);

				// Set before the read so that a failing Caption getter leaves an empty string,
				// which sends the lookup on to the fallbacks.
				strCaption = string.Empty;
				try
				{
					// A missing or failing server caption is not an error here. Only an empty
					// result, or an email view caption for the id, sends the lookup below.
					strCaption = lManADef.Caption;
				}
				catch
				{
				}

				if (!string.IsNullOrEmpty(strCaption) &&
					!(_viewType == WSCaptions.ViewTypes.EmailView && emailViewFieldMapping.ContainsKey(lProfileExID)))
				{
					if (!string.IsNullOrEmpty(strAux))
					{
						strCaption = strCaption + " " + strAux;
						lDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
					}
					else
					{
						// Reading the table here means that an id absent from initMaps throws even
						// when it has a server caption, and the method then returns false with an
						// empty caption.
						lDataType = attributeIDs[lProfileExID];
					}

					return true;
				}

				// Use default captions on certain fields
				switch (lProfileExID)
				{
					// Fixed localized captions for ids that arrive here without a usable server
					// caption. Each case returns at once with the id's table data type, so the
					// view-specific rules further down never apply to these ids. Ids 14 and 111
					// share one caption.
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)1:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DOCNUM;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)2:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_VERSION;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)0:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DATABASE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)11:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_CREATE_DATE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)10:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EDIT_DATE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)18:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_USER;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)12:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_RETAIN_DAYS;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)13:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_FILE_SIZE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)14:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)111:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DECLARED;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)15:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_IS_RELATED;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)16:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_LOCATION;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)17:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DEFAULT_SECURITY;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)19:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_IN_USE_BY;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)20:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_NET_NODE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)21:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_IN_USE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)22:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_CHECKED_OUT;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)23:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_ARCHIVED;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)24:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_COMMENT;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)81:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EDIT_TIME;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)82:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EXTENSION;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)99:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_ACCESS_TIME;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)97:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_MARKED_FOR_ARCHIVE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)98:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_ECHO_ENABLED;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)85:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EDIT_PROFILE_TIME;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)96:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_CUSTOM31;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)100:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_MESSAGE_UNIQUE_ID;
						lDataType = attributeIDs[lProfileExID];
						return true;
					// Ids 79 and 80 build a two-part caption from localized strings alone, joined
					// by a space. They report DataType_BSTR instead of their table entry.
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)79:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_USER;
						strCaption = strCaption + " " + strAux;
						lDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)80:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_IN_USE_BY;
						strCaption = strCaption + " " + strAux;
						lDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)83:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_FULL_TEXT;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)84:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_SUB_TYPE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)89:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_CONTAINER_ID;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)101:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_IS_EXTERNAL;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)102:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_HAS_ATTACHMENT;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)103:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_EXTERNAL_AS_NORMAL;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)104:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_PROJECT_ITEM_SID;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)105:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_PROJECT_ITEM_PARENT_SID;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)106:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_CHECKOUT_PATH;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)107:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_CHECKOUT_DUE_DATE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)108:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_CHECKOUT_COMMENTS;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)109:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_CHECKOUT_WHEN;
						lDataType = attributeIDs[lProfileExID];
						return true;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)110:
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_QUICK_RETRIEVE;
						lDataType = attributeIDs[lProfileExID];
						return true;
					// Redirect cases replace the id with the one whose caption is wanted and set
					// strAux, then fall through to the view checks and the second server read. Ids
					// 60–71 map onto 25–36 by 25 + (id - 60). For example, 63 gives 25 + 3 = 28,
					// so the result becomes id 28's server caption, a space and the description
					// string, typed DataType_BSTR.
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)60:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)61:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)62:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)63:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)64:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)65:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)66:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)67:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)68:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)69:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)70:
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)71:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						lProfileExID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID) (25 + ((int)lProfileExID - 60));
						break;
					// Ids 72–78 are redirected one by one: 72 and 73 to 53 and 54, and 74 through
					// 78 to 5 through 9.
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)72:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						lProfileExID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)53;
						break;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)73:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						lProfileExID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)54;
						break;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)74:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						lProfileExID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)5;
						break;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)75:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						lProfileExID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)6;
						break;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)76:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						lProfileExID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)7;
						break;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)77:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						lProfileExID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)8;
						break;
					case (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)78:
						strAux = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_DESCRIPTION;
						lProfileExID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)9;
						break;
				}

				// From here on lProfileExID may be the redirected id, so these checks act on the
				// target id. An id that matched no switch case arrives unchanged.
				if (_viewType == ViewTypes.WorkSpaceView)
				{
					// Id 5 gets the owner caption whether it was asked for directly or reached
					// from 74. When it was reached from 74, strAux is not appended and the type is
					// id 5's table entry, DataType_DISPATCH.
					if (lProfileExID == (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)5)
					{
						strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_STRING_OWNER;
						lDataType = attributeIDs[lProfileExID];
						return true;
					}
				}
				else if (_viewType == WSCaptions.ViewTypes.EmailView)
				{
					string strValue = "";
					// TryGetValue sets strValue to null when the id is absent, hence the null
					// check below. Id 3, for example, returns the subject caption set by the
					// static constructor.
					emailViewFieldMapping.TryGetValue(lProfileExID, out strValue);
					if (strValue != null && strValue != string.Empty)
					{
						strCaption = strValue;
						lDataType = attributeIDs[lProfileExID];
						return true;
					}
				}

				// Second server read, for the redirected id when a redirect applied, or for the
				// original id again otherwise.
				lManADef = manAttributes.ItemByID(lProfileExID);

				try
				{
					// If this read fails, strCaption keeps the value from the first read.
					strCaption = lManADef.Caption;
				}
				catch
				{
				}

				if (!string.IsNullOrEmpty(strCaption))
				{
					if (!string.IsNullOrEmpty(strAux))
					{
						// For example, a server caption for id 28 reached from 63 becomes that
						// caption, a space and the description string, typed as text.
						strCaption = strCaption + " " + strAux;
						lDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
					}
					else
					{
						lDataType = attributeIDs[lProfileExID];
					}

					return true;
				}
			}
			catch
			{
				// Any exception, including a missing table entry or a failing ItemByID, yields an
				// empty caption and DataType_NOTHING.
				strCaption = string.Empty;
				lDataType = WSCaptions.CaptionDataTypes.DataType_NOTHING;
				return false;
			}

			// Reached when every step left the caption empty or null. strCaption keeps that value
			// and is not reset.
			lDataType = WSCaptions.CaptionDataTypes.DataType_NOTHING;
			return false;
		}
	}
}

/*
 * Adds static extension helpers that the shared Com.Jaldenex.MobileMode namespace can call on DMS
 * interop types and string sequences. One helper copies a ManStrings into a new Strings. A long
 * run of one-line accessors each read a single NRFolderEx field through GetByID. A last helper
 * joins strings into a comma-separated line for display or logging. No method keeps state or
 * depends on another, so they can be called in any order.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode
{
	public static class Extensions
	{
		// Converts a ManStrings to a Strings object
		public static Strings ToStrings(this ManStrings inputstrings)
		{
			// A fresh Strings is built on every call, so later changes to it do not touch the
			// source ManStrings.
			Strings retval = new Strings();
			// Items are added in the order the ManStrings enumerates them, and an empty input
			// gives an empty Strings; a null input makes the foreach throw NullReferenceException,
			// because the extension call does not guard against it.
			foreach (string s in inputstrings)
				retval.Add(s);
			return retval;
		}

		// DMS API specific extensions
		// Instead of:  fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_PITEM_ITEMID)
		// You can do:  fldrex.pitem_itemid()
		// For a list of NRFolderExValueEnums, look at the DmsCOM interop file

		public static string sid(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_SID); }
		/// <summary>
		/// Every accessor from here down follows one pattern: it casts an NRFolderExValueEnum
		/// constant to NRFolderExValue, the parameter type GetByID expects, and returns GetByID's
		/// string unchanged. A new field only needs another line of the same shape with a different
		/// constant.
		/// </summary>
		public static string parent_sid(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_PARENT_SID); }
		public static string default_security(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_DEFAULT_SECURITY); }
		/// <summary>
		/// is_secured and the other is_ and has_ accessors still return string, not bool, so
		/// callers compare or parse the text themselves.
		/// </summary>
		public static string is_secured(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_IS_SECURED); }
		public static string name(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_NAME); }
		public static string owner(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_OWNER); }
		public static string description(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_DESCRIPTION); }
		public static string location(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_LOCATION); }
		public static string type(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_TYPE); }
		public static string subtype(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_SUBTYPE); }
		public static string inherits_security(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_INHERITS_SECURITY); }
		public static string docnum(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_DOCNUM); }
		public static string version(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_VERSION); }
		public static string custom1(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_CUSTOM1); }
		public static string custom2(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_CUSTOM2); }
		public static string custom3(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_CUSTOM3); }
		public static string has_subfolders(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_HAS_SUBFOLDERS); }
		public static string has_documents(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_HAS_DOCUMENTS); }
		public static string has_security(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_HAS_SECURITY); }
		/// <summary>
		/// left_visit and right_visit are returned as raw strings like every other field here; any
		/// numeric use needs the caller to parse them.
		/// </summary>
		public static string left_visit(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_LEFT_VISIT); }
		public static string right_visit(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_RIGHT_VISIT); }
		public static string tree_id(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_TREE_ID); }
		public static string root_folder_sid(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_ROOT_FOLDER_SID); }
		public static string root_folder_type(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_ROOT_FOLDER_TYPE); }
		public static string is_cntnt_svd_srch(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_IS_CNTNT_SVD_SRCH); }
		public static string cntnt_svd_srch_id(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_CNTNT_SVD_SRCH_ID); }
		public static string is_cntnr_svd_srch(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_IS_CNTNR_SVD_SRCH); }
		public static string cntnr_svd_srch_id(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_CNTNR_SVD_SRCH_ID); }
		public static string is_external(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_IS_EXTERNAL); }
		public static string quick_retrieve(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_QUICK_RETRIEVE); }
		public static string reference_type(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_REFERENCE_TYPE); }
		public static string reference_subtype(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_REFERENCE_SUBTYPE); }
		/// <summary>
		/// This is the accessor the example comment above refers to, shortened from the full
		/// GetByID call with the FLDR_PITEM_ITEMID constant.
		/// </summary>
		public static string pitem_itemid(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_PITEM_ITEMID); }
		public static string database(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_DATABASE); }
		public static string reference_database(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_REFERENCE_DATABASE); }
		public static string reference_prj_id(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_REFERENCE_PRJ_ID); }
		public static string is_hidden(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_IS_HIDDEN); }
		public static string external_as_normal(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_EXTERNAL_AS_NORMAL); }
		public static string editwhen(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_EDITWHEN); }
		public static string effective_security(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_EFFECTIVE_SECURITY); }
		public static string email(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_EMAIL); }
		public static string layout_name(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_LAYOUT_NAME); }
		public static string layout_order(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_LAYOUT_ORDER); }
		public static string layout_view(this NRFolderEx fldrex) { return fldrex.GetByID((NRFolderExValue)NRFolderExValueEnum.const_FLDR_LAYOUT_VIEW); }


		/// <summary>
		/// Joins the sequence with ", " between items and nothing before the first or after the
		/// last. For example ["a", "b", "c"] gives "a, b, c", a single item gives just that item,
		/// and an empty sequence gives "".
		/// </summary>
		public static String toCommaSeparatedString(this IEnumerable<String> strings)
		{
			// A null sequence returns the literal "[null]" instead of throwing, so a null input
			// can be told apart from an empty one in the output.
			if (strings == null)
				return "[null]";

			StringBuilder sb = new StringBuilder();
			// The flag drops the separator before the first item only; after the first pass every
			// later item is prefixed with ", ".
			bool first = true;
			foreach(var s in strings)
			{
				// AppendFormat writes a null element as empty text, so ["a", null] gives "a, ".
				sb.AppendFormat("{0}{1}", first ? "" : ", ", s);
				first = false;
			}
			return sb.ToString();
		}
	}
}

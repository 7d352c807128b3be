/*
 * Collects the current object's profile fields and security settings from the host's ContextItems
 * into one object built by the static Get. Each profile field and the default security is read
 * under its own key in a separate try block, so a lookup that throws or an item that is not a
 * string leaves an empty string instead of stopping the remaining reads. The user and group
 * trustee lists arrive as JSON text and are deserialized with Json.NET into Trustee arrays.
 */
using Com.Jaldenex.Worksite.iManExt;
using Newtonsoft.Json;
using System;

namespace weldaVo.Work.SPM
{
    public class InputParameters
    {
        /// <summary>
        /// Both parts start as new objects, so Get never returns null profile or security; only the
        /// trustee arrays inside security can be null.
        /// </summary>
        public Profile profile = new Profile();
        public Security security = new Security();

        /// <summary>
        /// Returns false for anything bool.TryParse rejects, such as "yes", "1" or null; "True" and
        /// "false" parse in any letter case.
        /// </summary>
        private bool ConvertToBoolean(string value)
        {
            bool bValue;
            if (!bool.TryParse(value, out bValue))
                bValue = false;
            return bValue;
        }
        public static InputParameters Get(ContextItems contextItems)
        {
            InputParameters i = new InputParameters();
            try
            {
                // The ?? maps a null item to an empty string; an InvalidCastException from a
                // non-string item, or a throwing lookup, is caught and gives the same empty
                // string.
                i.profile.name = (string)contextItems.Item(Constants.ObjectName) ?? string.Empty;
            }
            catch { i.profile.name = string.Empty; }
            try
            {
                i.profile.author =(string)contextItems.Item(Constants.Author) ?? string.Empty;
            }
            catch { i.profile.author = string.Empty; }
            try
            {
                i.profile.author_description =(string)contextItems.Item(Constants.AuthorDescription) ?? string.Empty;
            }
            catch { i.profile.author_description = string.Empty; }
            try
            {
                i.profile.Operator = (string)contextItems.Item(Constants.Operator) ?? string.Empty;
            }
            catch { i.profile.Operator = string.Empty; }
            try
            {
                i.profile.operator_description = (string)contextItems.Item(Constants.OperatorDescription) ?? string.Empty;
            }
            catch { i.profile.operator_description = string.Empty; }
            try
            {
                i.profile.owner = (string)contextItems.Item(Constants.Owner) ?? string.Empty;
            }
            catch { i.profile.owner = string.Empty; }
            try
            {
                i.profile.owner_description =(string)contextItems.Item(Constants.OwnerDescription) ?? string.Empty;
            }
            catch { i.profile.owner_description = string.Empty; }
            try
            {
                i.profile.custom1 =(string)contextItems.Item(Constants.Custom1) ?? string.Empty;
            }
            catch { i.profile.custom1 = string.Empty; }
            try
            {
                i.profile.custom2 = (string)contextItems.Item(Constants.Custom2) ?? string.Empty;
            }
            catch { i.profile.custom2 = string.Empty; }
            try
            {
                i.security.default_security = (string)contextItems.Item(Constants.DefaultSecurity) ?? string.Empty;
            }
            catch { i.security.default_security = string.Empty; }
            
            string usertrusteeJson = string.Empty;
            try
            {
                usertrusteeJson = (string)contextItems.Item(Constants.UserTrusteesJSON) ?? string.Empty;
            }
            catch { usertrusteeJson = string.Empty; }
            // Empty or missing JSON skips deserialization and leaves user_trustees null rather
            // than an empty array; unlike the reads above, the deserialization is outside any try
            // block, so malformed JSON throws out of Get.
            if (!String.IsNullOrEmpty(usertrusteeJson))
            {
                // The text must be a JSON array; for example "[]" gives a zero-length Trustee
                // array.
                i.security.user_trustees = JsonConvert.DeserializeObject<Trustee[]>(usertrusteeJson);
            }
            string groupTrusteeJson = string.Empty;
            try
            {
                groupTrusteeJson = (string)contextItems.Item(Constants.GroupTrusteesJSON) ?? string.Empty;
            }
            catch { groupTrusteeJson = string.Empty; }
            if (!String.IsNullOrEmpty(groupTrusteeJson))
            {
                i.security.group_trustees = JsonConvert.DeserializeObject<Trustee[]>(groupTrusteeJson);
            }
            try
            {
                i.profile.folder_type =(string)contextItems.Item(Constants.FolderType) ?? string.Empty;
            }
            catch { i.profile.folder_type = string.Empty; }
            return i;
        }
    }
}

/*
 * Exposes fixed message class strings, each a dotted name under IPM.Note, as static read-only
 * properties so callers can compare or assign them without repeating the literals.
 */
namespace WorkSiteEmailManagement
{
    #region Struct -- WorkSiteMessageClasses
    internal struct WorkSiteMessageClasses
    {
        public static string Filed
        {
            get { return "IPM.Note.WorkSite.Ems.Filed"; }
        }

        public static string Queued
        {
            get { return "IPM.Note.WorkSite.Ems.Queued"; }
        }

        public static string Sent
        {
            get { return "IPM.Note.WorkSite.Ems.Sent"; }
        }

        public static string FiledReplied
        {
            // Extends the Filed value with a suffix, so a prefix test against Filed would also
            // match this value and FiledForwarded.
            get { return "IPM.Note.WorkSite.Ems.Filed.Re"; }
        }

        public static string FiledForwarded
        {
            get { return "IPM.Note.WorkSite.Ems.Filed.Fw"; }
        }

        public static string Error
        {
            get { return "IPM.Note.WorkSite.Ems.Error"; }
        }
    }

    #endregion
}

// The rest of cProfileHelper: the document type a filed message gets, and the
// user lookup by e-mail for the mailbox owner check.
using Com.Jaldenex.WorkSite.weldaVo;

namespace BulkLoader
{
    partial class cProfileHelper
    {
        /// <summary>
        /// An email takes the configured default email type when there is one; otherwise the type comes from the
        /// saved file's extension through the database's document types (empty when none matches).
        /// </summary>
        public string GetDocType(cContextHelper oContextHelper, string sFileName, BulkMailItem oItem, RegistryHelper oOptions)
        {
            if (oItem != null && oItem.IsEmail && !string.IsNullOrEmpty(oOptions.DefaultEmailDocType))
            {
                return oOptions.DefaultEmailDocType;
            }
            IManDMS dms = oContextHelper.NRTDMS as IManDMS;
            if (dms == null || dms.Sessions.Count == 0)
            {
                return string.Empty;
            }
            IManDatabase database = dms.Sessions.ItemByIndex(1).PreferredDatabase;
            return DocumentTypesCache.Instance(database).GetDocumentTypeFromPath(sFileName);
        }

        /// <summary>The DMS user with one of the e-mail addresses (for the mailbox owner check).</summary>
        internal string FindWorkSiteUser(System.Collections.Generic.List<string> sEmailAddresses, IManSession oSession)
        {
            return GetWorkSitUserForEmailAddress(sEmailAddresses, oSession);
        }
    }
}

using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    //------------------------------------------------------------------------
    //
    // Class: WCheckoutInfo
    //
    //------------------------------------------------------------------------
    /// <summary>
    /// Represents a single document checkout from HTTP REST api.
    /// </summary>
    [ComVisible(true)]
    [Guid("51F383BF-492B-419B-B624-E8DF86A7E5F8")]
    [ProgId("weldaVo.iwObjects.WCheckoutInfo")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    [Serializable()]
    [ExcludeFromCodeCoverage]
    public class WCheckoutInfo : IWCheckoutInfo
    {
        /// <summary>
        /// A smart folder's alias. This API is always null.
        /// </summary>
        public string alias { get; set; }

        /// <summary>
        /// The document's/folder's id.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// The session's application type on the server. 
        /// </summary>
		public string app_name { get; set; }

        /// <summary>
        /// The document's author. This API is always null.
        /// </summary>
        public string author { get; set; }

        /// <summary>
        /// A user entered comment on document check-out.
        /// </summary>
        public string checkout_comment { get; set; }

        /// <summary>
        /// The document/folder's check-out timestamp.
        /// </summary>
        public DateTime checkout_date { get; set; }

        /// <summary>
        /// A user entered description of the file.
        /// </summary>
        public string checkout_description { get; set; }

        /// <summary>
        /// The date by which the document is expected to be checked back in. This API is always null.
        /// </summary>
        public DateTime checkout_due_date { get; set; }

        /// <summary>
        /// The user's specific checkout location. This API is always null.
        /// </summary>
        public string checkout_location { get; set; }

        /// <summary>
        /// The local location in which the document was checked out. This API is always null.
        /// </summary>
        public string checkout_path { get; set; }

        /// <summary>
        /// Identifies if the user chose portability on check-out. This API is always false.
        /// </summary>
        public string checkout_portable { get; set; }

        /// <summary>
        /// The document/folder's database.
        /// </summary>
        public string database { get; set; }

        /// <summary>
        /// The document's number. This API is always 0.
        /// </summary>
        public long document_number { get; set; }

        /// <summary>
        /// The document/folder's version. This API is always 0.
        /// </summary>
        public long version { get; set; }

        /// <summary>
        /// Identifies the name of the user owning the checkout.
        /// </summary>
        public string in_use_by { get; set; }

        /// <summary>
        /// Identifies the display name of the user owning the checkout. This API is always null.
        /// </summary>
        public string in_use_by_description { get; set; }
    }
}

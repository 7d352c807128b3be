/*
 * Describes checkout details as a COM-visible record. The dates are non-nullable DateTime values,
 * and the document number and version are Int64. Most field names match the checkout properties on
 * IWDocument; the comment field is named checkout_comment here and checkout_comments there.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("D60C7C16-4072-49BB-8855-0DEAAA07A6BF")]
    public interface IWCheckoutInfo
    {
        string alias { get; set; }
        string id { get; set; }
        string app_name { get; set; }
        string author { get; set; }
        string checkout_comment { get; set; }
        DateTime checkout_date { get; set; }
        string checkout_description { get; set; }
        DateTime checkout_due_date { get; set; }
        string checkout_location { get; set; }
        string checkout_path { get; set; }
        string checkout_portable { get; set; }
        string database { get; set; }
        Int64 document_number { get; set; }
        Int64 version { get; set; }
        string in_use_by { get; set; }
        string in_use_by_description { get; set; }
    }
}

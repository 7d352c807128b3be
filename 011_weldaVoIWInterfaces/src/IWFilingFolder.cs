/*
 * COM-visible filing request built on IWObject. It carries an enabled flag, request, client and
 * filing codes held as plain ints, folder and mail-store identifiers, a long sid, and a read-only
 * string collection of other properties.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    // IDL uuid("D447FE6B-F45C-42C0-AAFB-3D1BB06FCBB8")
    // IDL helpstring("Filing Management Request object"),

    [ComVisible(true)]
    [Guid("D447FE6B-F45C-42C0-AAFB-3D1BB06FCBB8")]
    public interface IWFilingFolder : IWObject
    {
        bool enabled { get; set; }

        int request_type { get; set; }

        int client_type { get; set; }

        int filing_option { get; set; }

        string folder_id { get; set; }

        long sid { get; set; }

        string folder_name { get; set; }

        string folder_entryid { get; set; }

        string store_entryid { get; set; }

        string mailbox_owner { get; set; }

        IWStrings other_properties { get; }
    }
}

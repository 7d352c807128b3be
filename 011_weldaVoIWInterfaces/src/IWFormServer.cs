/*
 * COM-visible server entry for forms, with a settable URL and token and read-only login user and
 * customer IDs.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("D239509C-92CB-4C86-8383-5FFF913FA29D")]
    public interface IWFormServer
    {
        string Url
        {
            get;
            set;
        }

        string Token
        {
            get;
            set;
        }

        string LoginUserId
        {
            get;
        }

        string CustomerId
        {
            get;
        }
    }
}

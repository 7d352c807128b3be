/*
 * COM-visible named option with an apply-to-all flag and its collection of option keys.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("DB59E88D-9704-4137-88BB-48B72A9FD6A1")]
    public interface IWOption
    {
        string Name { get; set; }

        bool ApplyToAll { get; set; }

        IWOptionKeys OptionNameValueCollection { get; set; }
    }
}

/*
 * COM-visible profile search term with a fixed attribute ID and a settable string value.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("6E7289CB-596B-4627-A856-727379E6BCF9")]
    public interface IWProfileSearchParameter
    {
        WSProfileAttributeID Attribute { get; }

        string Value { get; set; }
    }
}

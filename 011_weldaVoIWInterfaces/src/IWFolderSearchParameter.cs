/*
 * COM-visible folder search term pairing a fixed attribute ID with a string value, where only the
 * value can be changed.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    // Runtime.InteropServices.uuid("81A19B88-6D84-4370-8A50-21B72B66E18F")]

    [ComVisible(true)]
    [Guid("81A19B88-6D84-4370-8A50-21B72B66E18F")]
    public interface IWFolderSearchParameter
    {
        WFolderSearchAttributeID Attribute { get; }

        string Value { get; set; }
    }
}

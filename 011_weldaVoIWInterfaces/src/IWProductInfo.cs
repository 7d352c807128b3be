/*
 * COM-visible product description made of five settable strings: company, suite name and version,
 * and product name and version.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("8590BC3A-8CE1-4DBD-A178-0250E0102E97")]
    public interface IWProductInfo
    {
        string CompanyName { get; set; }
        string SuiteName { get; set; }
        string SuiteVersion { get; set; }
        string ProductName { get; set; }
        string ProductVersion { get; set; }
    }
}

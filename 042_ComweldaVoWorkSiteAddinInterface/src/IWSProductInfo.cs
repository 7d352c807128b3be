using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The IWSProductInfo interface defines the methodology for accessing configuration
    /// information from the Product Information section of the configuration file for
    /// an integration extender
    /// </summary>
    [Guid("B7A54E39-1F7E-4193-9436-715DF3455587")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSProductInfo
    {
        /// <summary>This property is used to retrieve the value of the company name attribute
        /// specified within the Product Information section of the configuration file.</summary>
        string CompanyName { get; set; }

        /// <summary>This property is used to retrieve the value of the suite name attribute
        /// specified within the Product Information section of the configuration file.</summary>
        string SuiteName { get; set; }

        /// <summary>This property is used to retrieve the value of the suite version attribute
        /// specified within the Product Information section of the configuration file.</summary>
        string SuiteVersion { get; set; }

        /// <summary>This property is used to retrieve the value of the product name attribute
        /// specified within the Product Information section of the configuration file.</summary>
        string ProductName { get; set; }

        /// <summary>This property is used to retrieve the value of the product version attribute
        /// specified within the Product Information section of the configuration file.</summary>
        string ProductVersion { get; set; }
    }
}

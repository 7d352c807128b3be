using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The IWSOption interface defines the methodology for accessing configuration
    /// information from the Application section of the configuration file for
    /// an integration extender
    /// </summary>
    [Guid("904C321D-13B7-4b35-AF6F-00BC1B7B2E71")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSOption
    {
        /// <summary>This property is used to retrieve the value of the name of the attribute or attribute
        /// definition specified within the product configuration file.</summary>
        string Name { get; set; }

        /// <summary>This property returns the applytoall attribute value specified for the <Options> element within the product configuration 
        /// file described by this object. </summary>
        bool ApplyToAll { get; set; }

        /// <summary>This property returns an IWSOptionKeys object which
        /// can be used to access the collection of name/value key-value
        /// pairs specified within an <Options> element of a product 
        /// configuration file described by this object.</summary>
        IWSOptionKeys OptionNameValueCollection { get; set;}
        
    }
}

using System.Runtime.InteropServices;
using System.Xml;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The IWSConfigMgr interface defines the methodology for accessing 
    /// Configuration information from the XML configuration file associated with
    /// the integration extender
    /// </summary>
    [Guid("E9D3451A-B779-4d02-9AA8-5312EB27C9A7")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSConfigMgr 
    {
        /// <overloads>
        /// <summary>Sets or Gets the name of the application that is used to provide configuration information for.</summary>
        /// </overloads>
        /// <remarks>Do not use this routine. This property is set by the integration extender runtime.</remarks>
        string ApplicationName {get; set;}
      
        /// <summary>This property should be configured to hold the name of the configuration file for WorkSite.</summary>
        /// <remarks>Do not use this method. This property is set during the initialization of the weldaVo WorkSite Integration Extender runtime.</remarks>
        string ConfigFileName {get; set;}

        /// <summary>Gets the XmlDocument Object associated with the configuration file that was specified in the
        /// file specified in the ConfigFileName.</summary>
        XmlDocument XmlConfigFile {get; set;}

        /// <summary>Once the application has been initialized that will use the WorkSite Integration Extender,
        /// then call this method to extract the necessary information from the configuration file. Calling this
        /// method will, as applicable call the associated get methods listed below. When using this interface
        /// from Word VBA/VBScript, this method must be called to Get the configuration information.</summary>
        void RetrieveConfigInformation();

        /// <summary>This method returns the product information object extracted from the Product Information section of the
        /// configuration file. Call the RetrieveConfigInformation method first to populate the information required by this method.</summary>
        IWSProductInfo GetProductInfo();

        /// <summary>This method returns a collection of objects that contain configuration information extracted from the Application 
        /// section of the configuration file. Call the RetrieveConfigInformation method first to populate the information required
        /// by this method.</summary>
        IWSOptions GetWSOptions();

        /// <summary>This method returns a collection of objects that contain configuration information extracted from the "Command Bar"
        /// section of the configuration file. Call the RetrieveConfigInformation method first to populate the information required
        /// by this method.</summary>
        IWSCommandGroups GetWSCommandGroups();

        /// <summary>This method returns a collection of objects that contain configuration information extracted from the "Private Events"
        /// section of the configuration file. Call the RetrieveConfigInformation method first to populate the information required
        /// by this method.</summary>
        IWSEvents GetWSEvents();

    }
}

using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The IWSEvent interface defines the methodology for accessing configuration
    /// information from the Private Events section of the configuration file for
    /// an integration extender
    /// </summary>
    [Guid("453A1C67-253C-4aed-A98F-DAA0B3696070")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSEvent
    {
        /// <summary>This property is used to retrieve the value of the event Id that is defined in the WorkSite Integration
        /// extender configuration file.</summary>
        /// <remarks>The value of this property can be one of the pre-defined event Ids of a user specified value. If the value
        /// assigned is a valid pre-defined WorkSite event Id, then an event Handler associated with the Event Id will
        /// be added to the DMS so that the event handler method (specified in the OnAction property) in the Integration Assembly
        /// will be called when the event occurs.</remarks>
        string EventId { get; set; }

        /// <summary>This property is used to retrieved the value of the method name in the Integration Extender assembly that is
        /// to be called when the event specified by the EventId properties occur.</summary>
        string OnAction { get; set;}

        /// <summary>This property contains the name of the weldaVo WorkSite Integration Extender assembly which contains the
        /// function specified in the OnAction property.</summary>
        string AssemblyName { get; set;}
    }
}

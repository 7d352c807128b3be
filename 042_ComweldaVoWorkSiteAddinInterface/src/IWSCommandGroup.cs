using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// This interface defines the properties associated with the command groups that are 
    /// created with the weldaVo WorkSite Integration Extender.
    /// </summary>
    [Guid("741D80E2-AA8A-4b18-8617-9A9C767E6E8A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSCommandGroup
    {
        /// <summary>An object reference to the WSCommandGroups object that contains this
        /// object</summary>
        IWSCommandGroups WSCommandGroups { get; set;}

        /// <summary>An interface reference to a IWSCommandButtons
        /// object used to access the command buttons defined for this
        /// command group</summary>
        IWSCommandButtons WSCommandButtons { get; set;}

        /// <summary>This property returns the containing IWSCommandGroup object for this object.</summary>
        IWSCommandGroup Parent { get; set;}

        /// <summary>The name of the compiled managed code .dll that will contains the function
        /// that is to be dynamically called when the command button is initialized and 
        /// clicked</summary>
        string AssemblyName { get; set;}

        /// <summary>The ID of the Command Bar containing this command group</summary>
        string CommandbarId { get; set;}

        /// <summary>The Microsoft Office ID of the command group to which this group will
        /// reference. If the value of this property is not a valid Microsoft Office
        /// ID then this command group will instead be assigned to the generic 
        /// command bar in Microsoft office.</summary>
        string IdMso { get; set;}
      
        /// <summary>Get or Sets the name/Id of the WorkSite command group.</summary>
        string Id { get; set;}

        /// <summary>Gets or Sets the display text of the object used for the command
        /// group.</summary>
        string Label { get; set;}

        /// <summary>The Microsoft Office ID of the command group that this group 
        /// should appear after on the User Interface</summary>
        string InsertAfterIdMso { get; set;}

        /// <summary>The Microsoft Office ID of the command group that this group 
        /// should appear before on the User Interface</summary>
        string InsertBeforeIdMso { get; set;}

        /// <summary>Allows you to set a default integer value for where the command
        /// group should appear on the user interface if a position is not otherwise
        /// specified.</summary>
        int DefaultIndex { get; set;}

        /// <summary>Get or Set whether or not the command group Begins a Group</summary>
        bool BeginGroup { get; set;}

        /// <summary>Indicates the fully qualified path and filename of the application that 
        /// contains this command group</summary>
        string ApplicationName { get; set; }
    }
}

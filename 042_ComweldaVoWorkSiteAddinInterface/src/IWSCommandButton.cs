using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// This interface defines the properties associated with the command buttons
    /// created by WorkSite Integration Extenders. The properties defined here correspond
    /// to those defined in the WorkSite Automation Application CommandBarControl object.
    /// </summary>
    [Guid("62F28D5C-6EE8-465b-8157-BDE0ECD16A29")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSCommandButton
    {
        /// <summary>This property returns the containing Command Group of this command button</summary>
        IWSCommandGroup Parent { get; set;}

        /// <summary>The Microsoft Office ID of the command button to which this button will
        /// reference. If the value of this property is not a valid Microsoft Office
        /// ID then this command button will instead be assigned to the generic 
        /// command button in Microsoft office.</summary>
        string IdMso { get; set;}

        /// <summary>Get or Set the ID value. This value indicates the Microsoft Office 
        /// command id to associate with this button</summary>
        string Id { get; set;}

        /// <summary>Gets or Sets the display text of the object used for the command button.</summary>
        string Label { get; set;}

        /// <summary>Indicates the text that is to appear as a tooltip of this command
        /// button.</summary>
        string TooltipText { get; set;}

        /// <summary>Get or Sets the filename of the image which should be used
        /// as the button for this command button. The file will be extracted 
        /// from standard weldaVo WorkSite Integration image Extraction Cache 
        /// directory during command button initialization.</summary>
        string ImageWs { get; set;}

        /// <summary>This is the color that should be used in the mask that is used to
        /// create transparent portion of the image specified in the Image property</summary>
        string MaskWs { get; set;}

        /// <summary>Get or Sets the filename of the image which should be used
        /// as the button for this command button. The file will be extracted 
        /// from Dynamite Base Extensible Image Repository in the Component 
        /// Repository at the time of registration of the WorkSite Integration
        /// extender.</summary>
        string Image { get; set;}

        /// <summary>This is the color that should be used in the mask that is used to
        /// create transparent portion of the image specified in the Image property</summary>
        string Mask { get; set;}

        /// <summary>The ID associated with the face of the command button in the 
        /// DMS</summary>
        int FaceId { get; set;}

        /// <summary>The Microsoft Office ID of the command button that this button 
        /// should appear after on the User Interface</summary>
        string InsertAfterIdMso { get; set;}

        /// <summary>The Microsoft Office ID of the command button that this button 
        /// should appear before on the User Interface</summary>
        string InsertBeforeIdMso { get; set;}

        /// <summary>Sets the position of the command button on the menu</summary>
        int DefaultIndex { get; set;}

        /// <summary>Get or Sets whether or not the button is enabled.</summary>
        bool Enabled { get; set;}

        /// <summary>Set or Gets whether or not the button is visible</summary>
        bool Visible {get; set;}

        /// <summary>Get or Set whether or not the command button Begins a Group</summary>
        bool BeginGroup { get; set;}

        /// <summary>Get or Set the shorcut key that is assigned to the command button</summary>
        string Shortcut { get; set;}

        /// <summary>Gets or Sets the help file associated with the Command Group</summary>
        string HelpFile { get; set;}

        /// <summary>Gets or Sets the help associated with the Command Group</summary>
        int HelpID { get; set;}

        /// <summary>Indicates the fully qualified path and filename of the add-in that contains this command button</summary>
        string ApplicationName { get; set;}

        /// <summary>The name of the assembly that this integration extender exists in. A call will
        /// be made to load this assembly during the initialization of the weldaVo WorkSite Integration
        /// Extender</summary>
        string AssemblyName { get; set;}

        /// <summary>Get or Set the full name of the method to call when the command button is clicked.</summary>
        string OnAction { get; set;}
    }
}

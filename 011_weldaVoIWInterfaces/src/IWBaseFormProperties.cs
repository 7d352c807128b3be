using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Represents the properties associated with use of an  object. The object can require each of these properties as explicit inputs, or it can pass default values for the needed properties.
    /// </summary>
    [GuidAttribute("B3808540-B549-4CA2-970A-150FA8468827"),
    ComVisible(true)]
    public interface IWBaseFormProperties
    {
        /// <summary>
        /// Specifies the list of actions that the form's end user is to be able to perform. The actions are specified using predefined object that implement the  and  interfaces.
        /// </summary>
        ArrayList Actions { get; set; }

        /// <summary>
        /// Specifies the form's caption, which appears in the form's title bar.
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Specifies the type of objects—matters, folders, and documents that the end user is able to select in the form.
        /// </summary>
        IWEnumObjectSelectionType SelectableWObjectType { get; set; }

        /// <summary>
        /// Specifies whether the end user is able to select one object in the form, or multiple objects.
        /// </summary>
        IWEnumSelectionType SelectionType { get; set; }

        /// <summary>
        /// Specifies whether or not the form must include a list of weldaVo Work document servers (Sites) the end user can select from.
        /// </summary>
        bool ShowServerList { get; set; }

        /// <summary>
        /// Specifies the directory in which the end user is to begin selecting an object. The default, null (Nothing in Visual Basic .NET), should leave the browser in whatever current directory the last form was opened; use the  property instead.
        /// </summary>
        string StartingLocation { get; set; }

        /// <summary>
        /// Specifies the predefined object in which the end user is to begin selecting an object.
        /// </summary>
        IWObject StartObject { get; set; }        
        
        /// <summary>
        /// If True, shows the standard IW UI.  Default is True.  
        /// When False, calling form, usually an OEM, should have their own UI or UI handler implementation.
        /// </summary>
        bool UIMode { get; set; }

    }
}

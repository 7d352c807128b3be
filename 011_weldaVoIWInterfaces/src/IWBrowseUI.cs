using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Defines what a class must implement for the weldaVo open interface.
    /// </summary>
    [GuidAttribute("A2F99B0C-5D35-423E-A5E9-AD03B00419D0"),
    ComVisible(true)]
    public interface IWBrowseUI : IWRequestServer
    {
        /// <summary>
        /// Gets or sets form properties for the Open Form.
        /// </summary>
        IWBaseFormProperties FormProperties { get; set; }

        /// <summary>
        /// Sets available weldaVo object type.
        /// <see cref="T:IWEnumObjectSelectionType"/>.
        /// </summary>
        IWEnumObjectSelectionType SelectableWObjectType { set; }

        /// <summary>
        /// Sets if you should show document server options.
        /// </summary>
        bool ShowServerList { set; }

        /// <summary>
        /// Indicating the active window HWnd.
        /// </summary>
        object ActiveWindowHWnd { set; }

        /// <summary>
        /// Gets the return results object, which provides addition 
        /// above what is given by the ReturnedObjects in the form input object.
        /// </summary>
        IWFormReturnResults FormReturnResults
        {
            // Results beyond ReturnedObjects; read them once the form has closed.
            get;
        }
    }
}

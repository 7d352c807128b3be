using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwCopyLinkForm : IfiwForm
#else
    public interface IfiwCopyLinkForm : IfiwForm
#endif
    {
        /// <summary>
        /// This event will be fired every time user clicks on the "Copy" button.
        /// </summary>
        event Action<object, string> Copy;
        
        /// <summary>
        /// Document link to display in the TextBox. If this method is not used
        /// TextBox control is empty. <br />
        /// Property can be changed after form Initialization.
        /// </summary>
        string LinkToDocument { get; set; }
    }
}

using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// A delegate for the ContextItemBeforeRemove event.
    /// </summary>
    /// <param name="sender">The sender object for the event.</param>
    /// <param name="e">The event argument for the event.</param>
    [ComVisible(true)]
    public delegate void ContextItemBeforeRemoveCallbackHandler(object sender, ContextItemBeforeRemoveCallback e);
}

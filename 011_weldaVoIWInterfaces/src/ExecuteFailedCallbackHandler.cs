using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Event handler delegate for the WCommand's ExecuteFailed Event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [ComVisible(false)]
    public delegate void ExecuteFailedCallbackHandler(object sender, WCommandExceptionCallbackEventArgs e);
}

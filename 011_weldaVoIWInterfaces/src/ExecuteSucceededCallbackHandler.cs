using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Event handler delegate for the WCommand's ExecuteSucceeded Event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [ComVisible(false)]
    public delegate void ExecuteSucceededCallbackHandler(object sender, WCommandCallbackEventArgs e);
}

namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values are 0 unknown, 1 connected, 2 not connected, 3 login canceled, matching IsConnected
    /// and RecheckConnection.
    /// </summary>
    [ComVisible(true)]
    public enum IWEnumConnectionMode
    {
        iwUnknownMode,
        iwConnected,
        iwNotConnected,
        iwLoginAttemptCanceled,
        // Names the server callers use; a logon with a valid token is the connected mode.
        WCM_TokenLogon = iwConnected,
        eIWConnectionModeOnLine = iwConnected,
        iwConnectionMode = iwConnected,
        wsmOnlineMode = iwConnected,
        WCM_NotConnected = iwNotConnected,
        WCM_Canceled = iwLoginAttemptCanceled,
        // Server not reachable, or its token expired.
        WCM_Disconnect
    }
}

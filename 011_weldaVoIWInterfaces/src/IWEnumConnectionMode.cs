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
        iwLoginAttemptCanceled
    }
}

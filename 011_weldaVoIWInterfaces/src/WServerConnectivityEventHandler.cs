namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Raised by IWServerConnectivity.StatusUpdated when a server's reachability changes.
    /// </summary>
    public delegate void WServerConnectivityEventHandler(object sender, WServerConnectivityEventArgs e);
}

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Raised when a server's reachability changes.
    /// </summary>
    public delegate void ServerStatusChange_EventHander(object sender, System.EventArgs e);
}

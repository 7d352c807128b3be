namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Enumeration of Server connectivity.
    /// </summary>
    public enum EServerConnectivity
    {
        /// <summary>
        /// Reserved as placeholder.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Server is reachable.
        /// </summary>
        Reachable = 1,
        /// <summary>
        /// Server is not reachable.
        /// </summary>
        NotReachable = 2,
        /// <summary>
        /// Server not yet reachable.
        /// </summary>
        NotYetReachable = 3,
    	/// <summary>
    	/// Server is down.
    	/// </summary>
    	ServerDown = 4,
    }
}

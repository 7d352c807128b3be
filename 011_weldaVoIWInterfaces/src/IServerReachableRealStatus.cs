namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Some of the add-ins are using Net framework 2.0, inside the dll, we want to know if server is reachable.
    /// </summary>
    public interface IServerReachableRealStatus
    {
        /// <summary>
        /// Indicate if the server is reachable.
        /// </summary>
        bool IsServerReachableRealStatus();
    }
}

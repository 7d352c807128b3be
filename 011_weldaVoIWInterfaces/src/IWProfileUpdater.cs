namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// The three JSON arguments must match the named sets; a null result means the update failed.
    /// </summary>
    public interface IWProfileUpdater
    {
        /// <summary>
        /// Updates profile on a given documents
        /// </summary>
        /// <param name="filePath">path of a file to update</param>
        /// <param name="profile">a serialized json containing ProfileInfoSet</param>
        /// <param name="checkout_info">a serialized json containing CheckoutOptionSet</param>
        /// <param name="workspace_info">a serialized json containing WSLocationSet</param>
        /// <returns>Updated document or null if failed to update</returns>
        IWDocument UpdateProfile(string filePath, string profile, string checkout_info, string workspace_info);
    }
}

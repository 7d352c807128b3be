namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// A checkout hands over a browser with its Url and Token already loaded.
    /// </summary>
    public interface IWPreloadedBrowserCheckout
    {
        /// <summary>
        /// The browser control
        /// </summary>
        IWBrowserControl BrowserControl { get; }

        /// <summary>
        /// The already preloaded Url from an IWPreloadedBrowser object
        /// </summary>
        string PreloadedUrl { get; }

        /// <summary>
        /// The already preloaded Token from an IWPreloadedBrowser object
        /// </summary>
        object PreloadedToken { get; }
    }
}

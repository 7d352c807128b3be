namespace weldaVo.IWInterfaces
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Preloaded Browser object
    /// </summary>
    public interface IWPreloadedBrowser : IDisposable
    {
        /// <summary>
        /// The contained browser control
        /// </summary>
        IWBrowserControl BrowserControl { get; }

        /// <summary>
        /// The Url associated with this browser
        /// </summary>
        string Url { get; set; }

        /// <summary>
        /// Token to be preloaded
        /// </summary>
        object Token { get; set; }

        /// <summary>
        /// Indicate whether the browser is loading
        /// </summary>
        bool IsLoading { get; }

        /// <summary>
        /// Start loading Url
        /// </summary>
        void StartLoading();

        /// <summary>
        /// Stop loading Url
        /// </summary>
        void StopLoading();

        /// <summary>
        /// Indicate if the given Url matched the preloaded url
        /// </summary>
        bool IsMatched(string url);

        /// <summary>
        /// Wait until it's loading completed or stopped, or until timeout
        /// </summary>
        /// <returns>true if loading completed or stopped, false if timed out</returns>
        bool WaitForStop(int timeout = 30000);

        /// <summary>
        /// Raised when a page finishes loading; LoadingStopped also covers stops.
        /// </summary>
        event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        event EventHandler LoadingStopped;
    }
}

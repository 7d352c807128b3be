/*
 * Wraps a System.Net WebClient, exposes its credentials and synchronous file download, and owns
 * the client, so Dispose disposes it. CreateInstance builds a fresh WebClient on each call, and
 * whoever receives it disposes it.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;

    [ExcludeFromCodeCoverage]
    public class IWorkWebClient : IfIWorkWebClient, IDisposable
    {
        public WebClient WebClient { get; set; }

        public IWorkWebClient(WebClient o)
        {
            WebClient = o;
        }

        #region IfIWorkWebClient Members

        public WebClient Object => WebClient;

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // dispose resources held by this instance
            Dispose(true);
            // Prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only Dispose calls this, and it always passes true; no finalizer is declared.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposing)
            {
                WebClient.Dispose();
            }
        }

        #endregion

        #region IfIWorkWebClient Members

        public ICredentials Credentials
        {
            get => WebClient.Credentials;
            set => WebClient.Credentials = value;
        }

        /// <summary>
        /// Blocks until the resource at address is saved to fileName, overwriting any existing file
        /// there; a failure surfaces as a WebException.
        /// </summary>
        public void DownloadFile(string address, string fileName)
        {
            WebClient.DownloadFile(address, fileName);
        }

        public static Func<IfIWorkWebClient>
            CreateInstance = () => new IWorkWebClient(new WebClient());

        #endregion
    }
}

using System;
using System.Windows.Forms;
using DNB = DotNetBrowser;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Presenter of a login form: when the form loads it adds a browser and opens LoginUrl; the
    /// form stays invisible until a page needs the user (ShowFormView) and closes when the
    /// derived presenter has what it waits for (OnFinish), on a navigation error or a cancelled
    /// credential prompt.
    /// </summary>
    public abstract class WLoginFormPresenterBase
    {
        protected WLoginFormPresenterBase(IViewLoginForm view)
        {
            View = view;
        }

        protected IViewLoginForm View { get; private set; }

        protected IDotNetBrowserView WebBrowser { get; set; }

        public string LoginUrl { get; set; }

        /// <summary>
        /// Host of the login URL.
        /// </summary>
        protected string Host
        {
            get
            {
                Uri uri;
                return Uri.TryCreate(LoginUrl, UriKind.Absolute, out uri) ? uri.DnsSafeHost : string.Empty;
            }
        }

        protected bool AuthCancelled { get; set; }

        protected bool NavErrorOccurred { get; set; }

        public void Initialize()
        {
            View.ViewLoad += View_ViewLoad;
            View.ViewLoadFailed += View_ViewLoadFailed;
            View.ViewClosing += View_ViewClosing;
        }

        private void View_ViewLoad(object sender, EventArgs e)
        {
            AuthCancelled = false;
            NavErrorOccurred = false;

            View.InitView();

            WebBrowser = DotNetBrowser2.CreateInstance(WLoginOptions.PersistChromiumBrowserCache);
            WebBrowser.InitBrowser();
            WebBrowser.DocumentCompleted += OnDocumentCompleted;
            WebBrowser.BeforeNavigate += OnBeforeNavigate;
            WebBrowser.NavigateError += WebBrowser_NavigateError;
            WebBrowser.AuthenticationCancelled += WebBrowser_AuthenticationCancelled;
            View.AddWebBrowser(WebBrowser);

            StartNavigation(LoginUrl);
        }

        private void View_ViewLoadFailed(object sender, EventArgs e)
        {
            OnFinish();
        }

        private void View_ViewClosing(object sender, FormClosingEventArgs e)
        {
            if (WebBrowser != null)
            {
                WebBrowser.Stop();
            }
        }

        private void WebBrowser_NavigateError(object sender, DNB.Events.FailLoadingEventArgs e)
        {
            Logger.LogMessage(string.Format("navigation to {0} failed: {1} {2}", e.ValidatedURL, e.ErrorCode, e.ErrorDescription));
            NavErrorOccurred = true;
            OnFinish();
        }

        private void WebBrowser_AuthenticationCancelled(object sender, EventArgs e)
        {
            AuthCancelled = true;
            View.UserClosed = true;
            OnFinish();
        }

        protected virtual void StartNavigation(string url)
        {
            Logger.LogMessage(string.Format("navigate to {0}", url));
            WebBrowser.Navigate(url);
        }

        protected virtual void OnDocumentCompleted(object sender, DNB.Events.FinishLoadingEventArgs e)
        {
        }

        protected virtual void OnBeforeNavigate(object sender, WDataPostingEventArgs e)
        {
        }

        /// <summary>
        /// Makes the form visible, titled with the page, and brings it to the front.
        /// </summary>
        protected void ShowFormView()
        {
            View.FormCaption = WebBrowser != null && !string.IsNullOrEmpty(WebBrowser.DocumentTitle) ? WebBrowser.DocumentTitle : View.FormCaption;
            if (View.Transparent)
            {
                View.Transparent = false;
                View.CenterToDisplay();
            }
            View.ActivateView();
        }

        /// <summary>
        /// Stops the browser and closes the form.
        /// </summary>
        protected void OnFinish()
        {
            if (WebBrowser != null)
            {
                WebBrowser.Stop();
            }
            View.CloseView();
        }

        protected void DisposeWebBrowser()
        {
            IDotNetBrowserView browser = WebBrowser;
            WebBrowser = null;
            if (browser == null)
            {
                return;
            }

            browser.DocumentCompleted -= OnDocumentCompleted;
            browser.BeforeNavigate -= OnBeforeNavigate;
            browser.NavigateError -= WebBrowser_NavigateError;
            browser.AuthenticationCancelled -= WebBrowser_AuthenticationCancelled;
            browser.Dispose();
        }
    }
}

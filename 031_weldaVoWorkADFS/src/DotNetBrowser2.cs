/*
 * Embeds a Chromium view for an ADFS sign-in and routes its events to a login form presenter.
 * CreateInstance sets the process-wide Chromium preferences and then builds a browser whose data
 * directory is named after the current process. Only the IWSINGLETON process may keep that data on
 * disk. DotNetBrowser2 re-raises the events of DotNetBrowser2Presenter under its own names. The
 * presenter listens to the Browser and to a network delegate, answers authentication challenges
 * through silent WIA or a credentials dialog, and tears everything down on Dispose.
 * ExplicitLoginFormPresenter reads the posted form to capture the user id and password and decides
 * when the form is shown or finished. InitBrowser must run after construction and before
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using weldaVo.Work.ADFS;
using weldaVo.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Concurrent;
using System.Security;
using System.Web;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Carries the URL and the request body of an outgoing request. The network delegate raises it,
    /// and ExplicitLoginFormPresenter reads Post.
    /// </summary>
    public class WDataPostingEventArgs : EventArgs
    {
        public string Url { get; set; }
        public DotNetBrowser.PostData Post { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class DotNetBrowser2 : DotNetBrowser.WinForms.WinFormsBrowserView, IDotNetBrowserView
    {
        /// <summary>
        /// Counts every DotNetBrowser2 ever constructed and is never decremented. Only the
        /// difference between zero and non-zero matters, because it picks the data directory
        /// suffix.
        /// </summary>
        private static int _cInstance = 0;

        public static int InstanceCount { get { return _cInstance; } }

        private static void AddInstance()
        {
            ++_cInstance;
        }

        /// <summary>
        /// The factory is a settable property, so callers can swap it. The persistCache argument is
        /// honoured only in the IWSINGLETON process. There the first browser stores on disk under
        /// "ADFS.IWSINGLETON.0". In a process named Foo, every browser after the first shares an
        /// in-memory "ADFS.FOO.1".
        /// </summary>
        public static Func<bool, IDotNetBrowserView> CreateInstance { get; set; } = (persistCache) =>
        {
            var chromiumDir = new ReadRegCustom().ADFSChromiumDirectory;
            // These preferences apply to the whole process and are set here before the browser
            // below is created.
            DotNetBrowser.BrowserPreferences.SetChromiumDir(chromiumDir);

            string lang = Locale.GetUserDefaultUILanguageName();
            // Passes the user's UI language name to Chromium. A language name of de-DE gives the
            // switch "--lang=de-DE".
            var switches = new string[] { "--lang=" + lang };
            DotNetBrowser.BrowserPreferences.SetChromiumSwitches(switches);
            if (Logger.IsDebugEnabled)
            {
                DotNetBrowser.LoggerProvider.Instance.LoggingEnabled = true;
                DotNetBrowser.LoggerProvider.Instance.FileLoggingEnabled = true;
                DotNetBrowser.LoggerProvider.Instance.OutputFile = Logger.DotNetBrowserLogFile;
            }

            var clientProc = IWorkProcess.GetCurrentProcess();
            string clientProcessName = clientProc.ProcessName.ToUpperInvariant();
            if (clientProcessName != "IWSINGLETON")
            {
                persistCache = false;
            }
            DotNetBrowser.BrowserContextParams bp = new DotNetBrowser.BrowserContextParams(System.IO.Path.Combine(DotNetBrowser.BrowserPreferences.GetDefaultDataDir(), string.Format("ADFS.{0}.{1}", clientProcessName, _cInstance == 0 ? 0 : 1)))
            {
                StorageType = persistCache ? DotNetBrowser.StorageType.DISK : DotNetBrowser.StorageType.MEMORY
            };
            DotNetBrowser.BrowserContext context = new DotNetBrowser.BrowserContext(bp);
            DotNetBrowser.Browser browser = DotNetBrowser.BrowserFactory.Create(context);
            DotNetBrowser2 browserView = new DotNetBrowser2(browser) { PersistCache = persistCache };

            return browserView;
        };

        /// <summary>
        /// The presenter is created here, but no browser or network events are routed until
        /// InitBrowser is called.
        /// </summary>
        public DotNetBrowser2(DotNetBrowser.Browser value) : base(value)
        {
            Presenter = new DotNetBrowser2Presenter(this);
            this.Dock = DockStyle.Fill;
            DotNetBrowser2.AddInstance();
        }

        protected DotNetBrowser.BrowserView BrowserView { get { return this; } }

        protected DotNetBrowser2Presenter Presenter { get; set; }

        /// <summary>
        /// Set only by the factory. It decides whether Dispose saves the cookie store.
        /// </summary>
        protected bool PersistCache { get; set; }

        /// <summary>
        /// These six events re-raise the presenter's events of the same kind with the original
        /// sender and arguments.
        /// </summary>
        public event DotNetBrowser.Events.StartLoadingFrameHandler Navigating;

        public event DotNetBrowser.Events.ProvisionalLoadingFrameHandler Navigated;

        public event DotNetBrowser.Events.FinishLoadingFrameHandler DocumentCompleted;

        public event EventHandler AuthenticationCancelled;

        public event DotNetBrowser.Events.FailLoadingFrameHandler NavigateError;

        public event PostDataHandler BeforeNavigate;

        public string DocumentTitle
        {
            get { return BrowserView.Browser.Title; }
        }

        public DotNetBrowser.CookieStorage CookieStorage
        {
            get { return BrowserView.Browser.CookieStorage; }
        }

        public void Navigate(string url)
        {
            Presenter.Navigate(url);
        }

        public void Navigate(string url, string postData, string extraHeaders)
        {
            Presenter.Navigate(url, postData, extraHeaders);
        }

        /// <summary>
        /// Call this once before Navigate. Calling it again subscribes the handlers a second time,
        /// so every event would be raised twice.
        /// </summary>
        public void InitBrowser()
        {
            Presenter.Initialize();
            Presenter.FailLoadingFrameEvent += Presenter_FailLoadingFrameEvent;
            Presenter.FinishLoadingFrameEvent += Presenter_FinishLoadingFrameEvent;
            Presenter.ProvisionalLoadingFrameEvent += Presenter_ProvisionalLoadingFrameEvent;
            Presenter.StartLoadingFrameEvent += Presenter_StartLoadingFrameEvent;
            Presenter.PostDataReceived += Presenter_PostDataReceived;
            Presenter.LoginCancelled += Presenter_LoginCancelled;
        }

        private void Presenter_LoginCancelled(object sender, EventArgs e)
        {
            AuthenticationCancelled?.Invoke(sender, EventArgs.Empty);
        }

        private void Presenter_StartLoadingFrameEvent(object sender, DotNetBrowser.Events.StartLoadingArgs e)
        {
            Navigating?.Invoke(sender, e);
        }

        private void Presenter_ProvisionalLoadingFrameEvent(object sender, DotNetBrowser.Events.ProvisionalLoadingArgs e)
        {
            Navigated?.Invoke(sender, e);
        }

        private void Presenter_PostDataReceived(object sender, WDataPostingEventArgs e)
        {
            BeforeNavigate?.Invoke(sender, e);
        }

        private void Presenter_FinishLoadingFrameEvent(object sender, DotNetBrowser.Events.FinishLoadingEventArgs e)
        {
            DocumentCompleted?.Invoke(sender, e);
        }

        private void Presenter_FailLoadingFrameEvent(object sender, DotNetBrowser.Events.FailLoadingEventArgs e)
        {
            NavigateError?.Invoke(sender, e);
        }

        public void Stop()
        {
            Presenter.Stop();
        }

        /// <summary>
        /// Reachable only through an IDotNetBrowserView reference. Handlers are detached first, and
        /// cookies are saved only for a disk-backed browser. A failed save is logged at debug level
        /// and does not stop the presenter from disposing the browser.
        /// </summary>
        void IDotNetBrowserView.Dispose()
        {
            Presenter.FailLoadingFrameEvent -= Presenter_FailLoadingFrameEvent;
            Presenter.FinishLoadingFrameEvent -= Presenter_FinishLoadingFrameEvent;
            Presenter.ProvisionalLoadingFrameEvent -= Presenter_ProvisionalLoadingFrameEvent;
            Presenter.StartLoadingFrameEvent -= Presenter_StartLoadingFrameEvent;
            Presenter.LoginCancelled -= Presenter_LoginCancelled;
            Presenter.PostDataReceived -= Presenter_PostDataReceived;
            try
            {
                if (PersistCache)
                {
                    this.Browser.CookieStorage.Save();
                }
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
            }
            Presenter.Dispose();
        }
    }

    /// <summary>
    /// Connects the Browser's frame events and the network delegate's events to plain .NET events,
    /// and handles authentication challenges. AuthRequiredCount counts silent WIA retries for the
    /// presenter's whole lifetime and is never reset.
    /// </summary>
    public class DotNetBrowser2Presenter
    {
        protected DotNetBrowser.BrowserView BrowserView { get; set; }
        protected int AuthRequiredCount { get; set; }
        protected IWorkNetworkDelegate NetworkDelegate { get; set; }

        public DotNetBrowser2Presenter(DotNetBrowser.BrowserView view)
        {
            this.BrowserView = view;
            this.AuthRequiredCount = 0;
        }

        public event DotNetBrowser.Events.StartLoadingFrameHandler StartLoadingFrameEvent;

        public event DotNetBrowser.Events.ProvisionalLoadingFrameHandler ProvisionalLoadingFrameEvent;

        public event DotNetBrowser.Events.FinishLoadingFrameHandler FinishLoadingFrameEvent;

        public event DotNetBrowser.Events.FailLoadingFrameHandler FailLoadingFrameEvent;

        public event EventHandler LoginCancelled;

        public event PostDataHandler PostDataReceived;

        /// <summary>
        /// Hooks the frame events, creates a network delegate bound to the view control and
        /// installs it on the context's network service. With silent WIA enabled, it restores the
        /// ServerWhiteList saved by an earlier challenge. Registry errors are only logged.
        /// </summary>
        public void Initialize()
        {
            this.BrowserView.Browser.FinishLoadingFrameEvent += Browser_FinishLoadingFrameEvent;
            this.BrowserView.Browser.FailLoadingFrameEvent += Browser_FailLoadingFrameEvent;
            this.BrowserView.Browser.StartLoadingFrameEvent += Browser_StartLoadingFrameEvent;
            this.BrowserView.Browser.ProvisionalLoadingFrameEvent += Browser_ProvisionalLoadingFrameEvent;

            this.NetworkDelegate = WinFormsDefaultNetworkDelegate2.CreateInstance(this.BrowserView as Control);
            this.NetworkDelegate.AuthRequired += NetworkDelegate_AuthRequired;
            this.NetworkDelegate.LoginCancelled += NetworkDelegate_LoginCancelled;
            this.NetworkDelegate.PostDataReceived += NetworkDelegate_PostDataReceived;
            this.SetNetworkDelegate(this.NetworkDelegate as DotNetBrowser.NetworkDelegate);

            if (WLoginOptions.SilentWiaLogin)
            {
                try
                {
                    using (var rkWork = IWorkRegistry.CurrentUser().OpenSubKey("Software\\weldaVo\\Work\\10.0\\ADFS", false))
                    {
                        if (rkWork != null)
                        {
                            string val = (string)rkWork.GetValue("ServerWhiteList", "");
                            if (!string.IsNullOrEmpty(val))
                            {
                                this.SetServerWhiteList(val);
                            }
                        }
                    }
                }
                catch(Exception ex)
                {                    
                    Logger.LogMessage(ex.Message);
                }
            }
        }

        [ExcludeFromCodeCoverage]
        protected virtual void SetNetworkDelegate(DotNetBrowser.NetworkDelegate d)
        {
            this.BrowserView.Browser.Context.NetworkService.NetworkDelegate = d;
        }

        /// <summary>
        /// Returns false without touching the browser when the user has no domain or the domain
        /// equals the machine name, as with domain PC01 on machine PC01. Otherwise it replaces the
        /// whole whitelist with val and returns true. Callers treat false as the cue to prompt the
        /// user.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected virtual bool SetServerWhiteList(string val)
        {
            if (string.IsNullOrEmpty(Environment.UserDomainName) ||
                string.Compare(Environment.UserDomainName, Environment.MachineName, true) == 0)
            {
                // local user, skip
                Logger.Debug("local user: " + Environment.UserName + "@" + Environment.UserDomainName + ", machine: " + Environment.MachineName);
                return false;
            }

            // add to white list
            this.BrowserView.Browser.Context.NetworkService.ServerWhiteList = val;
            Logger.Debug("added to server white list: " + val);

            return true;
        }

        private void Browser_ProvisionalLoadingFrameEvent(object sender, DotNetBrowser.Events.ProvisionalLoadingArgs e)
        {
            ProvisionalLoadingFrameEvent?.Invoke(sender, e);
        }

        private void NetworkDelegate_PostDataReceived(object sender, WDataPostingEventArgs e)
        {
            PostDataReceived?.Invoke(sender, e);
        }

        private void Browser_StartLoadingFrameEvent(object sender, DotNetBrowser.Events.StartLoadingArgs e)
        {
            StartLoadingFrameEvent?.Invoke(sender, e);
        }

        private void Browser_FailLoadingFrameEvent(object sender, DotNetBrowser.Events.FailLoadingEventArgs e)
        {
            FailLoadingFrameEvent?.Invoke(sender, e);
        }

        private void NetworkDelegate_LoginCancelled(object sender, EventArgs e)
        {
            LoginCancelled?.Invoke(sender, EventArgs.Empty);
        }

        public void Navigate(string url)
        {
            this.BrowserView.Browser.LoadURL(url);
        }

        public void Navigate(string url, string postData, string extraHeaders)
        {
            this.BrowserView.Browser.LoadURL(new DotNetBrowser.LoadURLParams(url, postData, extraHeaders));
        }

        /// <summary>
        /// Does nothing unless silent WIA is enabled, leaving e unchanged. Challenges whose path is
        /// not /adfs/ls/wia (case-insensitive) are cancelled. A WIA challenge is retried silently
        /// when the host can be whitelisted, and otherwise goes to the credentials dialog.
        /// </summary>
        private void NetworkDelegate_AuthRequired(object sender, WAuthEventArgs e)
        {
            if (WLoginOptions.SilentWiaLogin)
            {
                var uri = new Uri(e.Parameters.Url);

                Logger.Debug("NetworkDelegate_AuthRequired: " + uri.AbsoluteUri);

                if (string.Compare(uri.LocalPath, "/adfs/ls/wia", true) != 0)
                {
                    Logger.Debug("ignore non-supported WIA login");
                    e.UserCancelled = true;
                    return;
                }

                Logger.Debug("enable silent WIA login");
                // Only the scheme and DNS host are kept, so the port, path and query of the
                // challenge URL are dropped.
                string val = $"{uri.Scheme}://{uri.DnsSafeHost}";
                if (!this.SetServerWhiteList(val))
                {
                    PromptUserCredentials(e);
                    return;
                }
                // The count is incremented before it is compared. The first five challenges retry
                // silently, and the sixth and every later one open the dialog.
                if (++this.AuthRequiredCount > 5)
                {
                    Logger.LogMessage("silent WIA login retry exceeds limit, prompt to login");
                    PromptUserCredentials(e);
                    return;
                }
                Logger.LogMessage($"silent WIA login enabled, add to ServerWhiteList: {val}");
                // The challenge is retried with the fixed parameters set on the next lines instead
                // of asking the user.
                e.Retry = true;
                e.Parameters.Username = "testuser";
                e.Parameters.Password = "A3C9C252-C62F-448B-BB8C-97E6A99A86E4";

                // add to registry for iWSettings to cleanup
                try
                {
                    // Overwrites any host saved earlier, and Initialize reads this value back when
                    // the next browser is set up. A registry failure is only logged, and the retry
                    // still goes ahead.
                    using (var rk = IWorkRegistry.CurrentUser().CreateSubKey("Software\\weldaVo\\Work\\10.0\\ADFS"))
                    {
                        if (rk != null)
                        {
                            rk.SetValue("ServerWhiteList", val);
                        }
                    }
                }
                catch(Exception ex)
                {
                    Logger.LogMessage(ex.Message);
                }

                return;
            }
        }

        /// <summary>
        /// Prefills the dialog with the user id from the challenge URL. OK retries the challenge
        /// with the entered credentials, and any other result cancels it.
        /// </summary>
        private void PromptUserCredentials(WAuthEventArgs e)
        {
            Logger.LogMessage("prompt for user credentials");
            using (var dlg = WUserCredentialsForm.CreateInstance())
            {
                // Takes the text after the first exact "username=" up to the next '&' and
                // URL-decodes it. "...?username=user%2D1&x=2" gives "user-1".
                int index = e.Parameters.Url.IndexOf("username=");
                if (index >= 0)
                {
                    string userName = e.Parameters.Url.Substring(index + "username=".Length);

                    index = userName.IndexOf('&');
                    if (index >= 0)
                    {
                        userName = userName.Substring(0, index);
                    }
                    dlg.UserId = HttpUtility.UrlDecode(userName);
                }

                if (dlg.ShowForm() == DialogResult.OK)
                {
                    Logger.LogMessage("user entered credentials");

                    e.Parameters.Username = dlg.UserId;
                    e.Parameters.Password = dlg.PasswordToString();
                    e.Retry = true;
                }
                else
                {
                    Logger.LogMessage("user cancelled credentials dialog");

                    e.UserCancelled = true;
                }
            }
        }

        /// <summary>
        /// Detaches the delegate and frame handlers, then disposes the view, the browser and the
        /// inner context in that order. The first exception skips every step after it and is only
        /// logged.
        /// </summary>
        public void Dispose()
        {
            Logger.Debug("disposing DotNetBrowser");

            try
            {
                this.NetworkDelegate.AuthRequired -= this.NetworkDelegate_AuthRequired;
                this.NetworkDelegate.LoginCancelled -= this.NetworkDelegate_LoginCancelled;
                this.NetworkDelegate.PostDataReceived -= this.NetworkDelegate_PostDataReceived;

                this.BrowserView.Browser.FinishLoadingFrameEvent -= Browser_FinishLoadingFrameEvent;
                this.BrowserView.Browser.FailLoadingFrameEvent -= Browser_FailLoadingFrameEvent;
                this.BrowserView.Browser.StartLoadingFrameEvent -= Browser_StartLoadingFrameEvent;
                this.BrowserView.Browser.ProvisionalLoadingFrameEvent -= Browser_ProvisionalLoadingFrameEvent;

                Logger.Debug("BrowserView.Dispose()");
                ((IDisposable)this.BrowserView).Dispose();

                Logger.Debug("BrowserView.Browser.Dispose()");
                ((IDisposable)this.BrowserView.Browser).Dispose();

                DisposeInnerBrowser();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("failed to dispose DotNetBrowser - " + ex.Message);
            }

            Logger.Debug("disposed DotNetBrowser");
        }

        /// <summary>
        /// The context is disposed before its network service, and the delegate reference is
        /// cleared last.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected virtual void DisposeInnerBrowser()
        {
            Logger.Debug("BrowserView.Browser.Context.Dispose()");
            this.BrowserView.Browser.Context.Dispose();
            Logger.Debug("BrowserView.Browser.Context.NetworkService.Dispose()");
            this.BrowserView.Browser.Context.NetworkService.Dispose();

            this.BrowserView.Browser.Context.NetworkService.NetworkDelegate = null;
        }

        /// <summary>
        /// A failure to stop is logged and not rethrown, so callers can call this during teardown
        /// without a guard.
        /// </summary>
        public void Stop()
        {
            Logger.Debug("stopping DotNetBrowser");

            try
            {
                this.BrowserView.Browser.Stop();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Failed to stop DotNetBrowser - " + ex.Message);
            }

            Logger.Debug("stopped DotNetBrowser");
        }

        private void Browser_FinishLoadingFrameEvent(object sender, DotNetBrowser.Events.FinishLoadingEventArgs e)
        {            
            FinishLoadingFrameEvent?.Invoke(sender, e);
        }
    }

    /// <summary>
    /// Captures the credentials the user submits in the login page's form post. Every read and
    /// write of User and Password takes m_credentialLock.
    /// </summary>
    public class ExplicitLoginFormPresenter : WLoginFormPresenterBase, IDisposable
    {
        protected string m_user;
        protected string m_password;
        protected object m_credentialLock = new object();

        public ExplicitLoginFormPresenter(IViewLoginForm view) : base(view)
        {
        }

        public string User
        {
            get
            {
                lock (m_credentialLock)
                {
                    return m_user;
                }
            }

            set
            {
                lock (m_credentialLock)
                {
                    m_user = value;
                }
            }
        }

        public string Password
        {
            get
            {
                lock (m_credentialLock)
                {
                    return m_password;
                }
            }

            set
            {
                lock (m_credentialLock)
                {
                    m_password = value;
                }
            }
        }

        /// <summary>
        /// Acts only on form-data posts. A "userid" or "password" key (case-insensitive) counts
        /// only when it carries exactly one value. OnFinish runs only when both are found. When
        /// only one is found, it is reset to empty so no half pair stays stored. For example,
        /// userid=u1 with no password field leaves User empty.
        /// </summary>
        protected override void OnBeforeNavigate(object sender, WDataPostingEventArgs e)
        {
            if (e.Post == null)
            {
                return;
            }

            if (e.Post.ContentType == DotNetBrowser.PostDataContentType.FORM_DATA)
            {
                bool bUserIdFound = false;
                bool bPasswordFound = false;

                DotNetBrowser.FormData post = (DotNetBrowser.FormData)e.Post;

                foreach (string key in post.GetPairKeys())
                {
                    Logger.Debug(string.Format("PostData<FormData>_key: {0}", key));

                    if (string.Compare(key, "userid", true) == 0)
                    {
                        IList<string> values = post.GetPairValues(key);
                        if (values.Count == 1)
                        {
                            Logger.Debug(string.Format("PostData<FormData>_value: {0}", values[0]));
                            this.User = values[0];
                            bUserIdFound = true;
                        }
                        else
                        {
                            Logger.Debug(string.Format("PostData<FormData>_value: multi-values, count: {0}", values.Count));
                        }
                    }
                    else if (string.Compare(key, "password", true) == 0)
                    {
                        IList<string> values = post.GetPairValues(key);
                        if (values.Count == 1)
                        {
                            Logger.Debug("PostData<FormData>_value: ***");
                            this.Password = values[0];
                            bPasswordFound = true;
                        }
                        else
                        {
                            Logger.Debug(string.Format("PostData<FormData>_value: multi-values, count: {0}", values.Count));
                        }
                    }
                }

                if (bUserIdFound && bPasswordFound)
                {
                    this.OnFinish();
                }
                else
                {
                    if (bUserIdFound)
                    {
                        this.User = string.Empty;
                    }

                    if (bPasswordFound)
                    {
                        this.Password = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// A cancelled login or a navigation error finishes the form on any frame. After that,
        /// subframe loads and main-frame loads whose URL contains /adfs/ls/wia are skipped. Every
        /// other main-frame load shows the form.
        /// </summary>
        protected override void OnDocumentCompleted(object sender, DotNetBrowser.Events.FinishLoadingEventArgs e)
        {
            if (this.AuthCancelled ||
                this.NavErrorOccurred)
            {
                this.OnFinish();
                return;
            }

            if (!e.IsMainFrame)
            {
                Logger.LogMessage("ignore non mainframe");
                return;
            }

            if (e.ValidatedURL.IndexOf("/adfs/ls/wia", 0, StringComparison.InvariantCultureIgnoreCase) > -1)
            {
                Logger.LogMessage("ignore wia login page");
                return;
            }

            this.ShowFormView();
        }
        #region IDisposable Members

        /// <summary>
        /// Releases the web browser through DisposeWebBrowser and then suppresses finalization
        /// through IWorkGC.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            IWorkGC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed resources
                this.DisposeWebBrowser();
            }
        }
        #endregion

    }
}

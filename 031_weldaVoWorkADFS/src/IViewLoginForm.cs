using System;
using System.Drawing;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
    public delegate void AuthRequiredHandler(object sender, WAuthEventArgs e);

    /// <summary>
    /// Network delegate of the login browser: credential challenges, cancel and posted data.
    /// </summary>
    public interface IWorkNetworkDelegate
    {
        event AuthRequiredHandler AuthRequired;
        event EventHandler LoginCancelled;
        event PostDataHandler PostDataReceived;
    }

    /// <summary>
    /// The browser control a login form hosts.
    /// </summary>
    public interface IDotNetBrowserView
    {
        event DotNetBrowser.Events.StartLoadingFrameHandler Navigating;
        event DotNetBrowser.Events.ProvisionalLoadingFrameHandler Navigated;
        event DotNetBrowser.Events.FinishLoadingFrameHandler DocumentCompleted;
        event EventHandler AuthenticationCancelled;
        event DotNetBrowser.Events.FailLoadingFrameHandler NavigateError;
        event PostDataHandler BeforeNavigate;

        string DocumentTitle { get; }
        DotNetBrowser.CookieStorage CookieStorage { get; }

        void Navigate(string url);
        void Navigate(string url, string postData, string extraHeaders);
        void InitBrowser();
        void Stop();
        void Dispose();
    }

    /// <summary>
    /// A login form as its presenter drives it.
    /// </summary>
    public interface IViewLoginForm
    {
        string FormCaption { get; set; }
        bool UserClosed { get; set; }
        Size ViewClientSize { get; set; }
        Size ViewSize { get; set; }
        bool Transparent { get; set; }

        event EventHandler ViewLoad;
        event FormClosingEventHandler ViewClosing;
        event EventHandler ViewLoadFailed;

        void CloseView();
        void InitView();
        void ActivateView();
        void AddWebBrowser(IDotNetBrowserView browser);
        void RemoveWebBrowser(IDotNetBrowserView browser);
        void CenterToDisplay();
    }

    public interface IViewExplicitLoginForm : IViewLoginForm
    {
        string LoginUrl { get; set; }
        string User { get; set; }
        string Password { get; set; }
        int Timeout { get; set; }
        DialogResult ShowDialog();
    }

    public interface IViewSamlLoginForm : IViewLoginForm
    {
        string LoginUrl { get; set; }
        string SAML { get; set; }
        int Timeout { get; set; }
        DialogResult ShowDialog();
    }

    public interface IOAuth2LoginForm
    {
        string LoginUrl { get; set; }
        bool UserClosed { get; set; }
        DialogResult ShowDialog();
        void CloseDialog();
    }
}

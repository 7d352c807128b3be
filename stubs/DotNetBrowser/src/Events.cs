// Stand-in for DotNetBrowser.Events: the frame-loading events a browser raises.
using System;

namespace DotNetBrowser.Events
{
    public delegate void StartLoadingFrameHandler(object sender, StartLoadingArgs e);
    public delegate void ProvisionalLoadingFrameHandler(object sender, ProvisionalLoadingArgs e);
    public delegate void FinishLoadingFrameHandler(object sender, FinishLoadingEventArgs e);
    public delegate void FailLoadingFrameHandler(object sender, FailLoadingEventArgs e);

    public abstract class LoadingFrameArgs : EventArgs
    {
        protected LoadingFrameArgs(Browser browser, string url)
        {
            Browser = browser;
            ValidatedURL = url;
            IsMainFrame = true;
        }

        public Browser Browser { get; private set; }
        public string ValidatedURL { get; private set; }
        public bool IsMainFrame { get; private set; }
    }

    public class StartLoadingArgs : LoadingFrameArgs
    {
        public StartLoadingArgs(Browser browser, string url) : base(browser, url) { }
    }

    public class ProvisionalLoadingArgs : LoadingFrameArgs
    {
        public ProvisionalLoadingArgs(Browser browser, string url) : base(browser, url) { }
    }

    public class FinishLoadingEventArgs : LoadingFrameArgs
    {
        public FinishLoadingEventArgs(Browser browser, string url) : base(browser, url) { }
    }

    public class FailLoadingEventArgs : LoadingFrameArgs
    {
        public FailLoadingEventArgs(Browser browser, string url, int errorCode, string errorDescription) : base(browser, url)
        {
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
        }

        public int ErrorCode { get; private set; }
        public string ErrorDescription { get; private set; }
    }
}

/*
 * Defines the contract for an embedded web browser that a host form drives. The host places it
 * with AddToControls and takes it out with RemoveFromControls, loads pages through Navigate or
 * Refresh, and passes strings in and out through the parameter properties and InvokeScript. It
 * reports navigation through Windows Forms browser event types and raises its own events for
 * close, unauthorized and server-switch requests. Disposal goes through IDisposable.
 */
using System;
using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
    public interface IWBrowserControl : IDisposable
    {
        event EventHandler CloseRequestHandler;
        event EventHandler OnUnauthorized;
        event EventHandler OnSwitchServer;
        event WebBrowserNavigatingEventHandler Navigating;
        event WebBrowserNavigatedEventHandler Navigated;
        event WebBrowserDocumentCompletedEventHandler DocumentCompleted;
        event PreviewKeyDownEventHandler PreviewKeyDown;
        Uri Url { get; }
        string DocumentHtml { get; set; }
        int ZoomFactor { get; set; }
        string OutputParameters { get; set; }
        string InputParameters { get; set; }
        bool Visible { get; set; }
        bool PatchKeyboardFocus { get; set; }
        /// <summary>
        /// The browser is added to a caller-supplied collection rather than exposed as a Control,
        /// so hosts attach and detach it only through this pair.
        /// </summary>
        void AddToControls(Control.ControlCollection controls);
        void RemoveFromControls(Control.ControlCollection controls);
        /// <summary>
        /// Hook and Unhook form a pair, and the signatures give no way to query which state is
        /// active.
        /// </summary>
        void Hook();
        void Unhook();
        void InvokeScript(string scriptName);
        void InvokeScript(string scriptName, string param);
        void Stop();
        void Navigate(string url);
        void ResetScripting();
        /// <summary>
        /// The token is an untyped object, so each implementation decides what it accepts; the bool
        /// result reports whether it was applied.
        /// </summary>
        bool SetAuthToken(string baseUrl, object token);
        void SetCookie(string baseUrl, string name, string value);
        void SetInputParameters(string id, string value);
        void CleanupWebPage();
        void RemoveContainingControlReference();
        void ReloadInputParameters();
		void AllowBrowserDebugging();
		void Refresh(string url);
        void ClearBrowserCache();
    }
}

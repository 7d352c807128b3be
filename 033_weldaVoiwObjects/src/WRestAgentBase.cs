/*
 * Base for REST agents: it holds a connector and records the status of the last request as a
 * return code, error text, exception and response. Derived agents reset that status with
 * ClearErrorInfo. They copy it from a request object or another agent with PostRequest, then read
 * Succeeded. NotifyClient sends a string as a global atom to two windows found by class name.
 */
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using weldaVo.Work.RestServices;
using System;
using System.Runtime.Remoting.Messaging;

namespace weldaVo.iwObjects
{
    public abstract class WRestAgentBase : IWRestAgentStatus
    {
        protected IWRestConnector RestConnector { get; set; }

        /// <summary>
        /// A null connector throws ArgumentNullException, with the text passed in as the parameter
        /// name.
        /// </summary>
        public WRestAgentBase(IWRestConnector c)
        {
            if (c == null)
            {
                throw new ArgumentNullException("null IWRestConnector object");
            }

            RestConnector = c;
        }

        public int LastReturnCode { get; protected set; }

        public string LastRequestError { get; protected set; }

        public Exception LastRequestException { get; protected set; }

        public string LastResponse { get; protected set; }

        protected void ClearErrorInfo()
        {
            // Whether Succeeded holds right after a reset depends on whether this code falls
            // within 200 to 202.
            LastReturnCode = INuGenErrorCode.NGE_SUCCESS;
            LastRequestError = string.Empty;
            LastRequestException = null;
            LastResponse = string.Empty;
        }

        protected void PostRequest(WApiBase req)
        {
            LastReturnCode = req.LastReturnCode;
            LastRequestError = req.LastRequestError;
            LastRequestException = req.LastRequestException;
            LastResponse = req.LastResponse;
        }

        /// <summary>
        /// Lets one agent take on the outcome of another agent it called.
        /// </summary>
        protected void PostRequest(WRestAgentBase req)
        {
            LastReturnCode = req.LastReturnCode;
            LastRequestError = req.LastRequestError;
            LastRequestException = req.LastRequestException;
            LastResponse = req.LastResponse;
        }

        /// <summary>
        /// Both window classes are tried independently; a missing window is skipped.
        /// </summary>
        protected void NotifyClient(string v)
        {
            NotifyClient(v, "NRTWindow");
            NotifyClient(v, "WeldaVoWndClass");
        }

        private void NotifyClient(string v, string wndName)
        {
            // Searches by window class name with no title filter.
            var hWnd = StaticMethods.FindWindow(wndName, null);
            if (hWnd != IntPtr.Zero)
            {
                // A fresh atom is made for each window; it is deleted here only when posting
                // fails.
                var r = StaticMethods.GlobalAddAtom(v);
                // Posts message 1025 with the atom in lParam and zero in wParam.
                if (StaticMethods.PostMessage(hWnd, 1025, IntPtr.Zero, (IntPtr)r))
                {
                    weldaVo.Utilities.Log.Debug("notified classic client with Window named " + wndName);
                }
                else
                {
                    StaticMethods.GlobalDeleteAtom(r);
                }
            }
        }

        protected bool Succeeded
        {
            get
            {
                return ValidateStatusCode(LastReturnCode);
            }
        }

        /// <summary>
        /// Only 200, 201 and 202 count as success; for example, 204 and 199 both return false.
        /// </summary>
        protected bool ValidateStatusCode(int statusCode)
        {
            if (statusCode >= 200 && statusCode <= 202)
            {
                return true;
            }

            return false;
        }
    }
}

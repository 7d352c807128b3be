/*
 * Exposes to COM an authenticator that returns a SAML response string for a server, taken either
 * from a cached token or from running the browser login form. Callers set the server name, port,
 * timeout, parent window, remote flag and an optional login URL, then call Execute. Execute checks
 * the cached token's expiry, builds the login URL, shows the form modally, and saves any captured
 * response back to the cache.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq;
using System.Resources;
using System.Security.AccessControl;
using System.Security.Principal;
using ADFSLoginMessenger;

namespace ADFSLoginMessenger
{
    [ComVisible(true)]
    [Guid("69A13353-7397-4E7C-95C8-8DB473760ABF")]
    [ProgId("iManExt.ADFSLoginFormLauncher")]
    [ClassInterface(ClassInterfaceType.None)]

    public class ADFSLoginAuthenticator : IADFSLoginAuthenticator
    {
        /// <summary>
        /// Kept across Execute calls, so the same form and browser control are reused.
        /// </summary>
        private ADFSLoginForm m_frm;

        private string m_serverName;
        /// <summary>
        /// Zero or less makes the URL use port 443.
        /// </summary>
        private long m_servicePort;
        private long m_timeout;
        /// <summary>
        /// Raw window handle that owns the dialog when it is non-zero and execution is not remote.
        /// </summary>
        private long m_parentWindow;
        private bool m_remoteExecution;
        private string m_adfsUrl;

        public ADFSLoginAuthenticator()
        {
            m_frm = null;
            m_serverName = string.Empty;
            m_servicePort = 0;
            m_timeout = 0;
            m_parentWindow = 0;
            m_remoteExecution = false;
        }
       
        public string ServerName
        {
            get { return m_serverName; }
            set { m_serverName = value; }
        }

        public long ServicePort
        {
            get { return m_servicePort; }
            set { m_servicePort = value; }
        }
        public long TimeOut
        {
            get { return m_timeout; } 
            set { m_timeout = value; }
        }
        public long ParentWindow
        {
            set { m_parentWindow = value; }
        }

        public bool RemoteExecution
        {
            get
            {
                return m_remoteExecution;
            }
            set
            {
                m_remoteExecution = value;
            }
        }
        public string ADFSUrl
        {
            get
            {
                return m_adfsUrl;
            }
            set
            {
                m_adfsUrl = value;
            }
        }
        /// <summary>
        /// Returns an empty string when no server name is set or when the form captured no
        /// response.
        /// </summary>
        public string Execute()
        {
            if(string.IsNullOrEmpty(m_serverName))
            {
                return string.Empty;
            }

            SamlToken samlToken = new SamlToken("weldaVo_ADFS_RefreshToken");
            // A cached token that is not expired is returned without any UI; the argument passed
            // is 5 for remote runs and 10 otherwise.
            if(!samlToken.IsExpired(m_remoteExecution?5:10))
            {
                Logger.LogMessage(string.Format("agent ({0}) read token from file", m_serverName));
                return samlToken.GetToken();
            }

            if(m_frm == null)
            {
                m_frm = new ADFSLoginForm();
            }

            if(!string.IsNullOrEmpty(m_adfsUrl))
            {
                m_frm.LoginUrl = m_adfsUrl;
            }
            else if(m_servicePort <= 0)
            {
                m_frm.LoginUrl = string.Format("https://{0}:443/sso", m_serverName);
            }
            else
            {
                m_frm.LoginUrl = string.Format("https://{0}:{1}/sso", m_serverName, m_servicePort);
            }

            // On the first local call the browser does not exist yet, so this takes the else
            // branch and the timeout is not passed, leaving the form without a timer.
            if(m_remoteExecution || m_frm.IsBrowserControlValid())
            {
                m_frm.Timeout = (int)m_timeout;
                m_frm.ShowForm = false;
            }
            else
            {
                m_frm.ShowForm = true;
            }

            // Cleared before showing so that a response from an earlier run is not returned again.
            m_frm.SAML = string.Empty;

            if (!m_remoteExecution && (m_parentWindow != 0))
            {
                IntPtr intPtr = new IntPtr(m_parentWindow);
                // Wraps the caller's raw handle so that it can own the modal dialog.
                System.Windows.Forms.IWin32Window imw = new ManagedWindow(intPtr);
                m_frm.ShowDialog(imw);
            }
            else
            {
                m_frm.ShowDialog();
            }            

			// Read once ShowDialog has returned, after the form has closed.
			string saml = m_frm.SAML;
            if(string.IsNullOrEmpty(saml))
            {
                return string.Empty;
            }

            // The response is returned even when saving fails; only the log records the failure.
            bool success = samlToken.Save(saml);

            Logger.LogMessage(string.Format("agent ({0}) {1} token ({2} bytes)", m_serverName, 
                                (success?"successfully updated":"failed to update"), saml.Length));
            return saml;
        }
    }

    /// <summary>
    /// A minimal IWin32Window over a raw handle, which lets a window not created by WinForms own a
    /// dialog.
    /// </summary>
    public class ManagedWindow : IWin32Window
    {
        private IntPtr _handle;

        public IntPtr Handle
        {
            get { return _handle; }
        }

        public ManagedWindow(IntPtr handle)
        {
            _handle = handle;
        }
    }
}

/*
 * Decides whether a server URL answers HTTP requests and caches that answer until the URL changes,
 * the network address changes or the machine suspends. If a UI plugin implementing
 * IfServerConnectionStatus loads, reachability questions go to it, and it is given this object to
 * query. Otherwise the first IsServerReachableInternal call runs a test through TcpConnect, which
 * issues a web request on another thread. A failed test starts a timer that retries a few times,
 * and a network address change triggers a new test. Every test ends by raising
 * ServerStatusChanged.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Timers;
using System.Collections.Generic;
using System.Threading.Tasks;

using weldaVo.Utilities;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Serverconnection Class
    /// </summary>
    public class ServerConnectionStatus : IDisposable, IServerReachableRealStatus
    {
        private WTimer m_myTimer = new WTimer();
        private string m_url = null;
        private int m_port = 80;
        private bool m_bReachable = false;
        private bool m_init = false;
        /// <summary>
        /// Milliseconds to wait on the first test of a URL; the StartupTimeout registry value
        /// overrides it.
        /// </summary>
        public int m_iTimeout = 5000;
        /// <summary>
        /// Counts retry timer ticks so that retries stop after four attempts.
        /// </summary>
        private int m_timerCount = 0;
        /// <summary>
        /// Static, so setting IgnoreRetry on one instance changes it for all instances.
        /// </summary>
        private static bool m_ignoreRetry = false;
        private bool m_bSkipServerReachableTest = false;
        /// <summary>
        /// Static, so connection tests started under it from any instance are serialized.
        /// </summary>
        private static Object m_lockobj = new Object();
        /// <summary>
        /// URLs this instance has already tested; TestConnection1 uses it to choose how long to
        /// wait.
        /// </summary>
        private List<String> m_listservers = new List<String>();
        private IfServerConnectionStatus m_serverStatusForm;

        #region public event
        public event ServerStatusChange_EventHander ServerStatusChanged;
        #endregion

        #region public method

        public ServerConnectionStatus()
        {
            m_serverStatusForm = WUIPluginLoader.Load<IfServerConnectionStatus>();
            if (null != m_serverStatusForm)
            {
                m_serverStatusForm.SetServerReachableModeObject(this);
            }
            m_myTimer.Elapsed += new ElapsedEventHandler(DisplayTimeEvent);
            // A failed test is retried every three seconds.
            m_myTimer.Interval = 3000;
            Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
            if (hklm != null)
            {
                Microsoft.Win32.RegistryKey key = null;
                key = hklm.OpenSubKey(@"SOFTWARE\weldaVo\Work\10.0\EMM\Config");
                if (key != null)
                {
                    // The value is cast straight to int, so it must be stored as a DWORD.
                    m_iTimeout = key.GetValue("StartupTimeout") == null ? m_iTimeout : (int)key.GetValue("StartupTimeout");
                    Log.Info("Start up time is set to: " + m_iTimeout + " milliseconds");
                    // Skipping applies only in the IWLNRL process; there a missing
                    // SkipServerReachableTest value counts as 1 and skips the test, and only an
                    // explicit value other than 1 keeps it.
                    if (IsProcessIWLNRT())
                    {       
                        m_bSkipServerReachableTest = true;
                        if ((key.GetValue("SkipServerReachableTest") == null ? 1 : (int)key.GetValue("SkipServerReachableTest")) == 1)
                            Log.Info("SkipServerReachableTest is set to 1");
                        else
                        {
                            m_bSkipServerReachableTest = false;
                            Log.Info("SkipServerReachableTest is set to 0");
                        }
                    }
                    key.Close();
                }
            }
        }

        /// <summary>
        /// ignore retry connection
        /// </summary>
        public bool IgnoreRetry
        {
            get { return m_ignoreRetry; }
            set { m_ignoreRetry = value; }
        }

        /// <summary>
        /// server url
        /// </summary>
        public string Url
        {
            get { return m_url; }
            set { 
                // A different URL drops the cached result and unhooks the address-change handler,
                // so the next IsServerReachableInternal call tests the new URL and hooks again;
                // assigning the same URL keeps everything.
                if (m_url != value) {
                    m_url = value;
                    m_init = false;
                    NetworkChange.NetworkAddressChanged -= new NetworkAddressChangedEventHandler(AddressChangedCallback);
                }
            }
        }

        /// <summary>
        /// initial flag
        /// </summary>
        public bool InitializeFlag
        {
            get { return m_init; }
            set { m_init = value; }
        }

        /// <summary>
        /// server port
        /// </summary>
        public int Port
        {
            get { return m_port; }
            set { m_port = value; }
        }

        /// <summary>
        /// check if server is reachable
        /// </summary>
        /// <returns></returns>
        public bool IsServerReachable()
        {
            if (null != this.m_serverStatusForm)
            {
                return m_serverStatusForm.IsServerReachable();
            }
            else
            {
                return IsServerReachableInternal();
            }
        }

        public int LastReachableStatus
        {
            get { 
                if (null != this.m_serverStatusForm)
                {
                    if (m_serverStatusForm.IsServerReachable())
                        return 1;
                    else
                        return 0;
                }
                else
                {
                    // -1 means no test has run for the current URL; with the skip flag set m_init
                    // is never set, so this stays -1.
                    if (!m_init) return -1;
                    if (IsServerReachableInternal()) return 1;
                    return 0;
                }
            }
        }

        /// <summary>
        /// check if server is reachable
        /// </summary>
        /// <returns></returns>
        public bool IsServerReachableInternal()
        {
            // An empty URL is never reachable, and in a skipping process any other URL counts as
            // reachable without a test or cache.
            if (m_url == null || m_url.Length == 0) return false;
            if (m_bSkipServerReachableTest) return true;

            // Only the first call after an init reset tests; later calls return the cached flag,
            // which the retry timer and address-change handler keep updating.
            if (m_init) return m_bReachable;
            m_init = true;

            lock (m_lockobj)
            {
                // The test runs on a pool thread and is waited for, so the result is set before it
                // is read below.
                Task.Run(() => TestConnection1()).Wait();
            }

            if (!m_bReachable)
                StartTestTimer();
            // The Url setter and the suspend case unhook this handler before they clear m_init.
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(AddressChangedCallback);
            Log.Info("ServerConnectionStatus: hook PowerChange and Network Address Changed events");
            return m_bReachable;
        }

        #endregion

        #region private method
        private void StartTestTimer()
        {
            // The count is reset so each new failure gets a full set of retries.
            m_timerCount = 0;
            m_myTimer.Start();
        }

        private void DisplayTimeEvent(object sender, ElapsedEventArgs e)
        {
             // The count is checked before it is incremented: ticks seeing 0 to 3 each retry, and
             // the fifth tick, seeing 4, stops the timer, so there are four retries three seconds
             // apart.
             if (m_timerCount++ > 3)
             {
                Log.Info("Timer stops");
                m_myTimer.Stop();
                m_timerCount = 0;
                return;
             }
            Log.Info("DisplayTimeEvent tries " + m_timerCount + " times.");
            lock (m_lockobj)
            {
                TestConnection1();
            }
        }

        private bool IsProcessIWLNRT()
        {
            // The process name is upper-cased before comparing, so any casing of IWLNRL matches.
            return Process.GetCurrentProcess().ProcessName.ToUpper() == "IWLNRL";
        }


        /// <summary>
        /// Overwrites the cached flag without testing and leaves m_init as is, so
        /// IsServerReachableInternal returns this value until the next test.
        /// </summary>
        public void SetReachable(bool flag)
        {
            m_bReachable = flag;
        }

        /// <summary>
        /// Address change callback
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event process</param>
        public void AddressChangedCallback(object sender, EventArgs e)
        {
            Log.Info("ServerConnectionStatus: Network address changed event is fired");
            // Tests again straight away, outside the shared lock, and starts the retry timer if
            // the server now seems unreachable.
            TestConnection1();
            if (!m_bReachable)
                StartTestTimer();
        }

        /// <summary>
        /// Power event callback
        /// </summary>
        /// <param name="s">sender</param>
        /// <param name="e">event process</param>
        private void OnPowerChange(Object s, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    Log.Info("ServerConnectionStatus: PowerModes.Resume event fired");
                    // Suspend cleared m_init, so asking again here runs a fresh test.
                    IsServerReachable();
                    break;
                case Microsoft.Win32.PowerModes.Suspend:
                    // Clearing m_init forces a new test after resume, and the handler is unhooked
                    // because that test hooks it again.
                    m_init = false;
                    NetworkChange.NetworkAddressChanged -= new NetworkAddressChangedEventHandler(AddressChangedCallback);
                    Log.Info("ServerConnectionStatus: PowerModes.Suspend event fired");
                    Log.Info("ServerConnectionStatus: unhook PowerChange and Network Address Changed events");
                    break;
                case Microsoft.Win32.PowerModes.StatusChange:
                    Log.Info("ServerConnectionStatus: PowerModes.StatusChange event fired");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// test connection using socket
        /// </summary>
		private async Task TestConnection1()
		{
			try
			{
				var tcpConnectProc = new TcpConnect();
				tcpConnectProc.m_url = m_url;
				tcpConnectProc.m_port = this.m_port;

				// The first test of a URL runs on its own thread and waits at most m_iTimeout; if
				// time runs out, m_connected is still false and the server counts as unreachable.
				// Later tests wait until the request finishes or reaches its 30-second timeout.
				if (!m_listservers.Contains(m_url))
				{
					m_listservers.Add(m_url);

					// call in a seperate thread with exceed function runing time time out.
					var t1 = new Thread(tcpConnectProc.DoConnectionTest);
					t1.Start();
					tcpConnectProc.m_waitEvent.WaitOne(this.m_iTimeout);
				}
				else
				{
					var newtask = new Task(tcpConnectProc.DoConnectionTest);
					newtask.Start();
					await newtask;
				}

				// Success stops the retry timer and resets its count.
				if (tcpConnectProc.m_connected)
				{
					Log.Info(String.Format("ServerConnectionStatus1: server {0} is reachable.", m_url));
					this.m_bReachable = true;
					m_myTimer.Stop();
					m_timerCount = 0;
				}
				else
				{
					Log.Info(String.Format("ServerConnectionStatus1: server {0} is not reachable.", m_url));
					this.m_bReachable = false;
				}
				// Disposing clears the wait event under TcpConnect's lock, so a test thread that
				// finishes after the timeout skips signalling it.
				tcpConnectProc.Dispose();
			}
			catch (Exception)
			{
			}

			// Raised after every attempt, whether it succeeded, failed or threw, with null event
			// arguments.
			ServerStatusChanged?.Invoke(this, null);
		}

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // Very important
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A skipping process never hooks the handler, so it is unhooked here only when the
                // test is not skipped.
                if (!m_bSkipServerReachableTest) NetworkChange.NetworkAddressChanged -= new NetworkAddressChangedEventHandler(AddressChangedCallback);
                if (null != m_myTimer)
                {
                    m_myTimer.Dispose();
                }
            }
        }

        #endregion

        #region IServerReachableRealStatus
        public bool IsServerReachableRealStatus()
        {
            // Unlike IsServerReachable, this always runs the internal check and bypasses any
            // plugin.
            return IsServerReachableInternal();
        }

        #endregion
    }

    /// <summary>
    /// One connection attempt: DoConnectionTest sets m_connected and signals m_waitEvent, which the
    /// caller waits on with a timeout.
    /// </summary>
    internal class TcpConnect : IDisposable
    {
        private const int DEFAULT_TIMEOUT = 30000;

        public AutoResetEvent m_waitEvent;
        public bool m_connected = false;
        public string m_url;
        public object m_lock = new Object();
        public int m_port = 80;

        public TcpConnect()
        {
            m_waitEvent = new AutoResetEvent(false);
        }

        public void DoConnectionTest()
        {
            // Reset first, so a reused object never reports an earlier success.
            m_connected = false;
            Log.Info("use webrequest to test network");
            try
            {
                if (!String.IsNullOrEmpty(m_url))
                {
					// Adds TLS 1.1 and 1.2 to the process-wide setting without removing protocols
					// already enabled.
					ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                    String str = GetPingUrl(m_url);
                    HttpWebRequest request = WebRequest.CreateHttp(str);
                    Log.Info("WebRequest is created. url is " + m_url);

                    request.Proxy = WebRequest.GetSystemWebProxy();
                    request.AllowAutoRedirect = false;
                    request.Timeout = DEFAULT_TIMEOUT;
                    request.ServicePoint.Expect100Continue = false;

                    Log.Info("Before request getresponse");

                    // Any response returned without an exception counts as reachable;
                    // HttpWebRequest throws WebException for error status codes and timeouts, and
                    // the catch below leaves m_connected false.
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        Log.Info(String.Format("After request getresponse:: reachable: {0}, status: {1}", str, response.StatusCode));
                        m_connected = true;
                    }   
                }
            }
            catch (Exception)
            { }

			// Code is operating in non-async thread (potentially NTFServer thread)
			SetEvent();

            if (!m_connected)
            {
                Log.Info("not reachable: " + m_url);
            }
        }

        private String GetPingUrl(String m_url)
        {
            if (String.IsNullOrEmpty(m_url))
            {
                return m_url;
            }
            return m_url;
        }

        /// <summary>
        /// Locked against Dispose, so a late signal after disposal finds a null event and does
        /// nothing.
        /// </summary>
        public void SetEvent()
        {
            lock (m_lock)
            {
                if (m_waitEvent != null)
                {
                    m_waitEvent.Set();
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// The owner calls this after it has stopped waiting; any later SetEvent then sees null.
        /// </summary>
        public void Dispose()
        {
            lock (m_lock)
            {
                m_waitEvent.Dispose();
                m_waitEvent = null;
            }
        }

        #endregion
    }
}

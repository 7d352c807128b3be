/*
 * Tracks whether any registered server can be reached and raises ConnectionStateChanged when the
 * result changes. A server is probed by opening a TCP connection to its resolved addresses on the
 * configured port, or, when hosted mode is set in the registry, by an HTTP or HTTPS request to the
 * server name and port. Three paths feed the state: a static low-priority thread that wakes every
 * 30 seconds or on the shared network-changed event, a BackgroundWorker started by address
 * changes, timer ticks and OnDemandCheckState, and the synchronous DmsDisconnected call. The wait
 * handles and the thread are static, so only the first live instance starts the thread, and only
 * its Dispose stops it.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;
using System.Timers;
using System.Net.NetworkInformation;
using RenreDex;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Common
{
  /// <summary>
  /// Carries the new state to ConnectionStateChanged handlers; a fresh instance is built for each
  /// notification.
  /// </summary>
  public class ConnectionStateChangedEventArgs : EventArgs
  {
    private ConnectionState state;

    public ConnectionState State
    {
      get { return state; }
      set { state = value; }
    }
  }

  public class ConnectionManager : IDisposable
  {
    /// <summary>
    /// The values double as indexes into s_ExitThreadEvent and as the index WaitHandle.WaitAny
    /// returns, so their order must match that array.
    /// </summary>
    public enum EventTypes
    {
      eStop = 0,

      eNetworkChanged = eStop + 1
    };
    private static Thread s_oThread = null;
    /// <summary>
    /// Shared by all instances: index 0 asks the polling thread to stop and index 1 wakes it early
    /// after a network change. WaitAny returns the lowest signalled index, so a pending stop wins
    /// over a pending network change.
    /// </summary>
    private static WaitHandle[] s_ExitThreadEvent = {
			new ManualResetEvent(false),    // eStop 
			new ManualResetEvent(false),    //  eNetworkChanged
    };
    /// <summary>
    /// Set by the polling thread as its last step; Dispose waits up to 3 seconds for it.
    /// </summary>
    private ManualResetEvent m_eThreadExit = new ManualResetEvent(false);
    /// <summary>
    /// True only on the instance that started s_oThread.
    /// </summary>
    private bool m_bOwnsThread = false;
    private ManualResetEvent m_eventNetworkChanged = (ManualResetEvent)s_ExitThreadEvent[(int)EventTypes.eNetworkChanged];
    private ManualResetEvent m_eventStop = (ManualResetEvent)s_ExitThreadEvent[(int)EventTypes.eStop];

    /// <summary>
    /// Last reported state; written by the polling thread and by StateChangeNotify, and read
    /// through State.
    /// </summary>
    private ConnectionState _connectionState;
    private BackgroundWorker _backgroundWorker;
    private IManDMS _dms;
    /// <summary>
    /// Set when a check is asked for while the worker is still busy; RunWorkerCompleted then starts
    /// a new run instead of reporting the older result.
    /// </summary>
    private bool _bRedoCheck = false;
    private bool _bHostedDMS = false;
    /// <summary>
    /// Default 1080; replaced by the hosted service port (default 443) in hosted mode, or by the
    /// service port value otherwise.
    /// </summary>
    private int _port = 1080;
    private bool _bSSLEnable = true;
    private string _strProxy;
    private System.Timers.Timer _timer;
    /// <summary>
    /// False until the first StateChangeNotify, so the first report fires even when it equals the
    /// field's default state.
    /// </summary>
    private bool _bInitialized;
    /// <summary>
    /// Static, so CheckDMSStates calls from every instance run one at a time.
    /// </summary>
    private static object lock_object = new object();

    public ConnectionManager(IManDMS dms)
    {
      this._dms = dms;
      IRegReadWrapper RegWrap = new ReadRegCustomClass();
      int iPort = 1080;
      // Hosted mode needs exactly "Y" (case-sensitive), while the SSL flag below is compared
      // without regard to case.
      string strTemp = RegWrap.QueryStringValue("Common\\Options\\Use Hosted DM", "N");
      if (strTemp == "Y")
      {
        _bHostedDMS = true;
        _port = (int)RegWrap.QueryDWORDValue("Common\\Options\\Hosted DM ServicePort",
          (uint)443);
        string strSSL = RegWrap.QueryStringValue("Common\\Options\\Enable Hosted DM SSL", "N");
        if (String.Compare(strSSL, "Y", true) == 0)
          _bSSLEnable = true;
        else
          _bSSLEnable = false;
        _strProxy = RegWrap.QueryStringValue("Common\\Options\\Hosted Proxy Server", "");
      }
      else
      {
        strTemp = RegWrap.QueryStringValue("Common\\Options\\Service Port", "1080");
        // Non-numeric or out-of-range text keeps the default; for example "70000" fails the range
        // test and the port stays 1080.
        if (Int32.TryParse(strTemp, out iPort))
        {
          if ((iPort >= 0) && (iPort <= 65535))
            _port = iPort;
        }
      }

      // Perform an initial check
      NetworkChange_NetworkAddressChanged(new object(), new EventArgs());
      // Subscribe to network address change events
      NetworkChange.NetworkAddressChanged +=
        new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
      // The timer is only created here, not started; it starts when a Disconnected result is
      // reported, and StateChangeNotify checks it for null because the worker started just above
      // may finish first.
      _timer = new System.Timers.Timer();
      _timer.Interval = 30 * 1000;//30 seconds
      _timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
      // Synchronous probe: a Disconnected result is reported at once and starts the 30-second
      // timer, while a Connected result is left to the worker's report.
      DmsDisconnected("");
      //throw on separate thread
      if (s_oThread == null)
      {
        // Runs only while no thread exists, so later instances share this one thread, which keeps
        // using the first instance's fields.
        s_oThread = new System.Threading.Thread(this.ThreadProc_CheckDMSStatus);
        s_oThread.Priority = ThreadPriority.Lowest;
        m_bOwnsThread = true;
        s_oThread.Start(this);
      }

    }
    /// <summary>
    /// Waits up to 30 seconds or for an event; a network change resets its event and probes at
    /// once, a timeout also probes, and stop resets its event and leaves the loop. A result is
    /// reported only when it differs from the last one and the scan was not cancelled. Any
    /// exception ends the loop, and m_eThreadExit is set either way.
    /// </summary>
    private void ThreadProc_CheckDMSStatus(Object parms)
    {
      const int dwExitPollInterval = 30 * 1000;
      bool bCancel = false;
      try
      {
      
        ConnectionState state;
        while (true)
        {
          // Both events are manual-reset and stay signalled until reset, which is why each branch
          // below resets the one it handled.
          int iEvent = WaitHandle.WaitAny(s_ExitThreadEvent, dwExitPollInterval);
          if (iEvent != WaitHandle.WaitTimeout)
          {
            EventTypes eventType = (EventTypes)iEvent;
            if (eventType == EventTypes.eNetworkChanged)
            {
              ManualResetEvent e = (ManualResetEvent)s_ExitThreadEvent[(int)EventTypes.eNetworkChanged];
              // Without this reset the event, set again on every address change, would make
              // WaitAny return at once and spin the loop.
              e.Reset();
            }
            else if (eventType == EventTypes.eStop)
            {
              ManualResetEvent e = (ManualResetEvent)s_ExitThreadEvent[(int)EventTypes.eStop];
              e.Reset();
              break;
            }
          }
          // bCancel is true only when stop was signalled mid-scan; reporting is skipped, and the
          // next WaitAny sees the still-set stop event and exits.
          state = CheckDMSStatus(ref bCancel);
          if (!bCancel)
          {
            if (state != _connectionState)
            {

              _connectionState = state;
              ConnectionStateChangedEventArgs args = new ConnectionStateChangedEventArgs();
              args.State = _connectionState;
              OnConnectionStateChanged(args);
              args = null;
            }
          }
        }
      }
      catch (Exception e)
      {
      }
      m_eThreadExit.Set();
    }
    /// <summary>
    /// Returns Connected when no servers are registered or a probe succeeds, otherwise
    /// Disconnected. Before each server it polls the shared events with a zero timeout so a stop or
    /// network change can end a long scan early.
    /// </summary>
    private ConnectionState CheckDMSStatus(ref bool bCancel)
    {
      ConnectionState connectionState = ConnectionState.Disconnected;
      try
      {
        {
          RegisteredServers servers = new RegisteredServers();
          servers.Initialize(true);
          if (servers.Count == 0)
          {
            // An empty server list counts as Connected, and bCancel is left unchanged.
            return ConnectionState.Connected;
          }
          bCancel = false;
          foreach (RegisteredServer server in servers)
          {
            int iEvent = WaitHandle.WaitAny(s_ExitThreadEvent, 0);
            if (iEvent != WaitHandle.WaitTimeout)
            {
              // A network change ends the scan with the result so far; that event is still set, so
              // the loop's next WaitAny returns at once and a fresh scan follows.
              if (iEvent != 0)
              {
                break;
              }
              else
              {
                bCancel = true;
                break;
              }

            }
            try
            {
              if (_bHostedDMS == false)
              {
                IPAddress[] addresses = Dns.GetHostAddresses(server.ServerName);
                using (TcpClient client = new TcpClient())
                {
                  // Connect throws when no address answers; the catch below then moves on to the
                  // next server.
                  client.Connect(addresses, _port);
                  if (client.Connected == true)
                  {
                    client.Close();
                    connectionState = ConnectionState.Connected;
                    break;
                  }
                }
              }
              else
              {
                string strURL = "http";
                if (_bSSLEnable)
                {
                  strURL += "s";
                }
                strURL += "://";
                strURL += server.ServerName;
                strURL += ":";
                strURL += Convert.ToString(_port);
                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(strURL);       
                // Only hosted mode reaches this line, and only hosted mode reads _strProxy in the
                // constructor.
                if (_strProxy.Length > 0)
                  wr.Proxy = new WebProxy(_strProxy);

                #region [NOTE] : enable SSL to allow multiple SSL implementation
                // This setting is process-wide and applies to every later connection the process
                // makes.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                        | SecurityProtocolType.Tls11
                                        | SecurityProtocolType.Tls12;
                #endregion
                using (HttpWebResponse response = (HttpWebResponse)wr.GetResponse())
                {
                  // Only 200 or 202 count. Unlike the TCP branch there is no break, so the
                  // remaining servers are still probed, and a later failure leaves Connected in
                  // place.
                  if (response.StatusCode == HttpStatusCode.Accepted ||
                    response.StatusCode == HttpStatusCode.OK)
                  {
                    connectionState = ConnectionState.Connected;
                  }
                }

              }
            }
            catch
            {
            }
          }
        }
      }
      catch (Exception e)
      {
      }
      return connectionState;
    }

    public void StopThread()
    {
      try
      {
      }
      catch (Exception e)
      {
      }
    }

    public ConnectionState State { get { return _connectionState; } }
    #region OnDemmandCall

    /// <summary>
    /// Takes the same path as a network change: wakes the polling thread and starts a worker check
    /// or queues a redo.
    /// </summary>
    public void OnDemandCheckState()
    {
			NetworkChange_NetworkAddressChanged(this, null);
    }
    #endregion
    #region Events

    /// <summary>
    /// STATE events
    /// </summary>
    public event ConnectionStateChangedHandler ConnectionStateChanged;

    /// <summary>
    /// Handlers run on the thread that found the change: the polling thread, the worker's
    /// completion context, or the caller of DmsDisconnected.
    /// </summary>
    protected virtual void OnConnectionStateChanged(ConnectionStateChangedEventArgs e)
    {
      if (ConnectionStateChanged != null)
        ConnectionStateChanged(this, e);
    }
    #endregion
    #region IDisposable

    /// <summary>
    /// The owning instance signals stop, waits up to 3 seconds for the thread to finish, then
    /// clears the static thread so a later instance can start a new one.
    /// </summary>
    public void Dispose()
    {
		if (m_bOwnsThread)
		{
			m_eventStop.Set();

			bool bCompleted = m_eThreadExit.WaitOne(3000);
			try
			{
				if (bCompleted == false)
				{
					s_oThread.Abort();
				}
			}
			catch (Exception e)
			{
			}
			// Reset so the shared stop event cannot end a thread that a later instance starts.
			m_eventStop.Reset();
			s_oThread = null;
			m_bOwnsThread = false;
		}

      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Removing a new delegate works because delegates compare by target and method, so it matches
    /// the one added in the constructor.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing == true)
      {
        NetworkChange.NetworkAddressChanged -=
        new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
        // The constructor's initial check always creates the worker, so it exists here.
        _backgroundWorker.Dispose();
        _timer.Elapsed -= new ElapsedEventHandler(OnTimedEvent);
        _timer.Dispose();
      }
    }
    #endregion


    /// <summary>
    /// check the server status
    /// </summary>
    public ConnectionState CheckDMSStates()
    {
      // Synchronous probe used by the worker and by DmsDisconnected; it returns on the first
      // reachable server. The hosted branch reads the proxy from the registry on each call and
      // waits at most 5 seconds per request.
      lock (lock_object)
      {
        RegisteredServers servers = new RegisteredServers();
        servers.Initialize(true);
        if (servers.Count == 0)
        {
          return (ConnectionState.Connected);
        }
        foreach (RegisteredServer server in servers)
        {
          try
          {
            if (_bHostedDMS == false)
            {
              IPAddress[] addresses = Dns.GetHostAddresses(server.ServerName);
              using (TcpClient client = new TcpClient())
              {
                client.Connect(addresses, _port);
                if (client.Connected == true)
                {
                  client.Close();
                  return (ConnectionState.Connected);
                }
              }
            }
            else
            {
              string strURL = "http";
              if (_bSSLEnable)
              {
                strURL += "s";
              }
              strURL += "://";
              strURL += server.ServerName;
              strURL += ":";
              strURL += Convert.ToString(_port);
              try
              {
                // Process-wide limit on concurrent connections per host.
                System.Net.ServicePointManager.DefaultConnectionLimit = 200;
                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(strURL);
                // Replaces the process-wide default proxy with the system proxy.
                WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                IRegReadWrapper RegWrap = new ReadRegCustomClass();
                string proxyServer = RegWrap.QueryStringValue("Common\\Options\\Hosted Proxy Server", "");
                if (proxyServer.Length > 0)
                  wr.Proxy = new WebProxy(proxyServer);
                else 
                {
                  IWebProxy systemProxy = wr.Proxy;
                }

                wr.Timeout = 5000;
                // Skips the 100-Continue handshake for every request to this service point.
                wr.ServicePoint.Expect100Continue = false;
                #region [NOTE] : enable SSL to allow multiple SSL implementation
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                        | SecurityProtocolType.Tls11
                                        | SecurityProtocolType.Tls12;
                #endregion
                // Any response that GetResponse returns without throwing counts as Connected, so
                // no status code is checked here.
                using (HttpWebResponse response = (HttpWebResponse) wr.GetResponse())
                {
                  return (ConnectionState.Connected);
                }
              }
              catch (Exception e)
              {
              }
			 }
          }
          catch
          {
          }
        }
        return (ConnectionState.Disconnected);
      }
    }
    /// <summary>
    /// Ticks every 30 seconds while the timer runs, which StateChangeNotify allows only while
    /// disconnected, and reruns the full check.
    /// </summary>
    private void OnTimedEvent(System.Object source, ElapsedEventArgs e)
    {
      // Event handler for the interval timer elapsed event.
      NetworkChange_NetworkAddressChanged(source, e);
    }
    /// <summary>
    /// Shared entry for address changes, timer ticks, on-demand calls and the constructor. It wakes
    /// the polling thread, then either starts the worker or, if it is busy, flags a redo and asks
    /// it to cancel.
    /// </summary>
    private void NetworkChange_NetworkAddressChanged(object sender,
    EventArgs args)
    {

      ManualResetEvent e = (ManualResetEvent)s_ExitThreadEvent[(int)EventTypes.eNetworkChanged];
      e.Set();
      if (_backgroundWorker == null)
      {
      	_backgroundWorker = new BackgroundWorker();
      	_backgroundWorker.WorkerSupportsCancellation = true;
      	_backgroundWorker.DoWork +=
      		new DoWorkEventHandler(backgroundWorker_DoWork);
      	_backgroundWorker.RunWorkerCompleted +=
      		new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
      }
      // For example, two address changes in quick succession: the first starts the worker, the
      // second sets the redo flag, and completion starts a fresh run.
      if (_backgroundWorker.IsBusy == true)
      {
      	_bRedoCheck = true;
      	_backgroundWorker.CancelAsync();
      }
      else
      {
      	_bRedoCheck = false;
      	_backgroundWorker.RunWorkerAsync();
      }
    }
    private void backgroundWorker_DoWork(object sender,
      DoWorkEventArgs args)
    {
      BackgroundWorker worker = sender as BackgroundWorker;
      // Cancellation is honoured only before the probe starts; once CheckDMSStates runs it goes to
      // the end.
      if (worker.CancellationPending == true)
      {
      	args.Cancel = true;
      	return;
      }
      args.Result = CheckDMSStates();
    }
    #region call when connection to server fails

    /// <summary>
    /// Probes synchronously and reports only a Disconnected result, starting the timer so rechecks
    /// go on every 30 seconds.
    /// </summary>
    public void DmsDisconnected(string servename)
    {
      ConnectionState state = CheckDMSStates();
      if (state == ConnectionState.Disconnected)
      {
        StateChangeNotify(state);
        if (_timer != null)
        {
          _timer.Start();
        }
      }
    }
    #endregion
    private void StateChangeNotify(ConnectionState state)
    {
      ConnectionState newState = state;
      // The first call always notifies because _bInitialized is false; after that only real
      // changes notify.
      if ((newState != _connectionState) || (_bInitialized == false))
      {
        _connectionState = newState;
        ConnectionStateChangedEventArgs eventArgs = new ConnectionStateChangedEventArgs();
        eventArgs.State = _connectionState;
        OnConnectionStateChanged(eventArgs);
        // The timer runs only while disconnected, so a Connected report stops the periodic
        // rechecks.
        if (_connectionState == ConnectionState.Connected)
        {
          if (_timer != null)
          {
            _timer.Stop();
          }
        }
        else
        {
          if (_timer != null)
          {
            _timer.Start();
          }
        }
        _bInitialized = true;
      }
    }
    private void backgroundWorker_RunWorkerCompleted(object sender,
    RunWorkerCompletedEventArgs args)
    {
      // A queued redo wins over this run's result, which may predate the latest change.
      if (_bRedoCheck == true)
      {
        NetworkChange_NetworkAddressChanged(this, null);
        return;
      }
      BackgroundWorker worker = sender as BackgroundWorker;
      // Cancelled or failed runs report nothing and leave the last state in place.
      if (args.Cancelled == true || args.Error != null)
      {
        return;
      }
      if (args.Result != null)
      {
        StateChangeNotify((ConnectionState)args.Result);
      }
    }
  }
}

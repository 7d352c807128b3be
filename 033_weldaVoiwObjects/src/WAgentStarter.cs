/*
 * Finds, tracks and launches iwagent.exe for the current session, keeping what it learns in static
 * fields shared by every caller in the process. IsAgentInstalled resolves the executable path once
 * and caches both the path and the outcome. StartAgentIfNotRunning relies on that cached path,
 * then checks the remembered process id. If that id is not live, it adopts an agent already
 * running in this session or starts a new one.
 */
namespace weldaVo.iwObjects
{
  using System;
  using System.Reflection;
  using System.IO;
  using System.Linq;

  using weldaVo.Utilities;

  public static class WAgentStarter
  {
    /// <summary>
    /// Id of the agent last found or started; 0 means none is known.
    /// </summary>
    private static int _pidAgent = 0;
    private static string _agentExe = string.Empty;
    /// <summary>
    /// 0 = not checked yet, 1 = executable found, -1 = missing. Once it is nonzero, later calls
    /// skip the check even if they pass a different installPath. An exception before the assignment
    /// leaves it 0, so the next call tries again.
    /// </summary>
    private static int _installed = 0;

    public static bool IsAgentRunning()
    {
      if (_pidAgent != 0 && Utilities.IWorkProcess.GetProcessById(_pidAgent) != null)
        return true;
      return false;
    }

    public static bool IsAgentInstalled(string installPath)
    {
      try
      {
        if (_installed == 0)
        {
          if (string.IsNullOrEmpty(installPath) || !Utilities.IWorkDirectory.Exists(installPath))
          {
            // Falls back to the folder of this assembly. CodeBase is a URI, so its path is
            // unescaped first, turning %20 into a space.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            installPath = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
          }
          _agentExe = Path.Combine(installPath, "iwagent.exe");
          _installed = Utilities.IWorkFile.Exists(_agentExe) ? 1 : -1;
        }
      }
      catch (Exception ex)
      {
        Log.PublishException(ExceptionType.WorkGeneric, ex, "IsAgentInstalled", 0);
      }
      return _installed == 1;
    }

    public static bool StartAgentIfNotRunning(bool calledOnLogin = false, string installPath = null)
    {
      // Don't start agent if it is not login process.
      if (calledOnLogin && string.Compare(Utilities.IWorkProcess.GetCurrentProcess().ProcessName, "iwsingleton", true) != 0)
        return false;

      if (!IsAgentInstalled(installPath))
        return false;

      if (IsAgentRunning())
        return true;

      bool agentStarted = false;
      try
      {
        // Cleared first so that a stale id is not kept if both the search and the launch fail.
        _pidAgent = 0;
        var existingProcesses = Utilities.IWorkProcess.GetProcessesByName("iwagent");
        if (existingProcesses != null)
        {
          if (existingProcesses.Any())
          {
            // Find the existing agent process in the current session.
            var cs = Utilities.IWorkProcess.GetCurrentProcess().SessionId;
            foreach (var p in existingProcesses)
            {
              if (p.SessionId == cs)
              {
                _pidAgent = p.Id;
                // Adopts the agent already running in this session and returns without launching
                // another. Processes in other sessions are ignored.
                return true;
              }
            }
          }
        }

        // Start iw agent process
        var workagentProcess = Utilities.IWorkProcess.Start(_agentExe);
        if (workagentProcess != null)
        {
          _pidAgent = workagentProcess.Id;
          Log.Info(string.Format("started weldaVo work agent <{0}>", _pidAgent));
          agentStarted = true;
        }
        else
        {
          Log.Error("failed to start weldaVo work agent process");
        }
      }
      catch (Exception ex)
      {
        Log.PublishException(ExceptionType.WorkGeneric, ex, "StartAgentIfNotRunning", 0);
      }
      // True only when a new process was launched here; an exception during the launch is logged
      // and gives false.
      return agentStarted;
    }
  }
}

/*
 * Starts, finds and stops iwagentbackground.exe for the current session. Its static cache is kept
 * apart from the one used for the foreground agent. The install check runs once and its result is
 * cached. Both start and stop require it to report the executable as present, and return false
 * without touching any process otherwise. Start adopts an existing process in this session before
 * launching one. Stop kills the remembered process, or else the first process of that name found
 * in this session.
 */
namespace weldaVo.iwObjects
{
  using System;
  using System.Reflection;
  using System.IO;
  using System.Linq;

  using weldaVo.Utilities;

  public static class WBackgroundAgentStarter
  {
    #region static_field_members
    private static int _pidAgent = 0;
    private static string _agentExe = string.Empty;
    /// <summary>
    /// Same three states as in the foreground starter: 0 = not yet checked, 1 = present, -1 =
    /// missing. No later call re-checks once the value is nonzero.
    /// </summary>
    private static int _installed = 0;
    #endregion

    #region methods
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
          // A missing or nonexistent installPath falls back to this assembly's folder, taken from
          // its unescaped CodeBase URI.
          if (string.IsNullOrEmpty(installPath) || !Utilities.IWorkDirectory.Exists(installPath))
          {
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            installPath = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
          }
          _agentExe = Path.Combine(installPath, "iwagentbackground.exe");
          _installed = Utilities.IWorkFile.Exists(_agentExe) ? 1 : -1;
        }
      }
      catch (Exception ex)
      {
        Log.PublishException(ExceptionType.WorkGeneric, ex, "IsAgentInstalled", 0);
      }
      return _installed == 1;
    }

    /// <summary>
    /// Start background agent process if the process is not running.
    /// </summary>
    /// <returns>true, if the process is running or started; otherwise, false.</returns>
    public static bool StartAgentIfNotRunning(string installPath = null)
    {
      if (!IsAgentInstalled(installPath))
        return false;

      if (IsAgentRunning())
        return true;

      bool agentStarted = false;
      try
      {
        // Reset before searching, so a failed search and launch leaves no stale id behind.
        _pidAgent = 0;
        var existingProcesses = Utilities.IWorkProcess.GetProcessesByName("iwagentbackground");
        if (existingProcesses != null)
        {
          if (existingProcesses.Any())
          {
            // Find the existing agent process.
            var cs = Utilities.IWorkProcess.GetCurrentProcess().SessionId;
            // Only a process in the caller's session is adopted. If none matches, a new process is
            // started even when the same name runs in other sessions.
            foreach (var p in existingProcesses)
            {
              if (p.SessionId == cs)
              {
                _pidAgent = p.Id;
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
          Log.Info(string.Format("started weldaVo work background agent <{0}>", _pidAgent));
          agentStarted = true;
        }
        else
        {
          Log.Error("failed to start weldaVo work background agent process");
        }
      }
      catch (Exception ex)
      {
        Log.PublishException(ExceptionType.WorkGeneric, ex, "StartAgentIfNotRunning", 0);
      }
      return agentStarted;
    }

    /// <summary>
    /// Returns true whenever the try block finishes, including when no matching process existed at
    /// all. Returns false only when the executable is missing or an exception was logged. The local
    /// flag holds the stop result despite its name.
    /// </summary>
    public static bool StopAgentIfRunning(string installPath = null)
    {
      if (!IsAgentInstalled(installPath))
        return false;

      bool agentStarted = false;
      try
      {
        if (IsAgentRunning())
        {
          Log.Info(string.Format("stop weldaVo work background agent <{0}>", _pidAgent));
          // The process is looked up again by the remembered id before Kill. An exception here is
          // caught below and makes the method return false.
          Utilities.IWorkProcess.GetProcessById(_pidAgent).Kill();
          _pidAgent = 0;
          return true;
        }

        var existingProcesses = Utilities.IWorkProcess.GetProcessesByName("iwagentbackground");
        if (existingProcesses != null)
        {
          if (existingProcesses.Any())
          {
            // Find the existing agent process.
            var cs = Utilities.IWorkProcess.GetCurrentProcess().SessionId;
            foreach (var p in existingProcesses)
            {
              if (p.SessionId == cs)
              {
                Log.Info(string.Format("stop weldaVo work background agent <{0}>", p.Id));
                p.Kill();
                // Stops at the first match, so each call kills at most one process in this
                // session.
                break;
              }
            }
          }
        }
        // Cleared so that IsAgentRunning reports false until a later start records a new id.
        _pidAgent = 0;
        agentStarted = true;
      }
      catch (Exception ex)
      {
        Log.PublishException(ExceptionType.WorkGeneric, ex, "StopAgentIfRunning", 0);
      }
      return agentStarted;
    }

    #endregion

  }
}

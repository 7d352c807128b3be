/*
 * Wraps a System.Diagnostics.Process behind IfIWorkProcess and offers static factories that start,
 * find or enumerate processes and return them wrapped. Every factory goes through CreateInstance,
 * which turns a null Process into a null wrapper. A lookup that finds nothing therefore yields
 * null, not a wrapper around null. Most instance members cope with a null Process by returning
 * null, zero, IntPtr.Zero or false, or by doing nothing. The rest use Process directly.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkProcess : IfIWorkProcess
    {
        Process Process { get; set; }

        public IWorkProcess(Process proc)
        {
            Process = proc;
        }

        #region IfIWorkProcess Members

        public Process Object => Process;

        /// <summary>
        /// Reads Process.MainModule on each access and wraps it anew. The read can throw when the
        /// process's modules cannot be accessed.
        /// </summary>
        public IfIWorkProcessModule MainModule => Process == null
            ? null
            : IWorkProcessModule.CreateInstance(Process.MainModule);

        /// <summary>
        /// With a null Process, Id reports 0 and HasExited reports false, so neither value alone
        /// shows that a process exists.
        /// </summary>
        public int Id => Process?.Id ?? 0;

        public IntPtr MainWindowHandle => Process?.MainWindowHandle ?? IntPtr.Zero;

        public string MainWindowTitle => Process?.MainWindowTitle;

        public void Refresh()
        {
            Process?.Refresh();
        }

        public string ProcessName => Process?.ProcessName;

        public bool HasExited => Process?.HasExited ?? false;

        public void Kill()
        {
            Process?.Kill();
        }

        /// <summary>
        /// From here on, the members use Process without a null check and throw
        /// NullReferenceException when it is null.
        /// </summary>
        public IntPtr Handle => Process.Handle;

        public int SessionId => Process.SessionId;

        public void WaitForExit()
        {
            Process.WaitForExit();
        }

        public int HandleCount => Process.HandleCount;

        public static Func<Process, IfIWorkProcess>
            CreateInstance = proc => proc != null ? new IWorkProcess(proc) : null;

        /// <summary>
        /// Returns null, not an empty array, for a null or empty input. A null element in the input
        /// becomes a null entry in the result.
        /// </summary>
        public static Func<Process[], IfIWorkProcess[]> CreateInstances = procs =>
        {
            if (procs == null || procs.Length == 0)
            {
                return null;
            }

            var retVal = new System.Collections.Generic.List<IfIWorkProcess>();
            foreach (var item in procs)
            {
                retVal.Add(CreateInstance(item));
            }

            return retVal.ToArray();
        };

        public static Func<IfIWorkProcess> GetCurrentProcess = () => CreateInstance(Process.GetCurrentProcess());

        /// <summary>
        /// Process.Start returns null when no new process is started, and CreateInstance then
        /// returns null as well.
        /// </summary>
        public static Func<string, IfIWorkProcess> Start = path => CreateInstance(Process.Start(path));

        /// <summary>
        /// startInfo must not be null; its Object supplies the ProcessStartInfo that is passed to
        /// Process.Start.
        /// </summary>
        public static Func<IfIWorkProcessStartInfo, IfIWorkProcess>
            StartWithStartInfo = startInfo => CreateInstance(Process.Start(startInfo.Object));

        public static Func<string, IfIWorkProcess>
            StartWithFileName = fileName => CreateInstance(Process.Start(fileName));

        public static Func<string, string, IfIWorkProcess>
            StartWithArguments = (fileName, arguments) => CreateInstance(Process.Start(fileName, arguments));

        /// <summary>
        /// Unlike CreateInstances, this returns an empty array when no process has the given name.
        /// </summary>
        public static Func<string, IfIWorkProcess[]> GetProcessesByName = processName =>
        {
            var retVal = new System.Collections.Generic.List<IfIWorkProcess>();
            var procs = Process.GetProcessesByName(processName);
            if (procs != null)
            {
                foreach (var p in procs)
                {
                    retVal.Add(CreateInstance(p));
                }
            }

            return retVal.ToArray();
        };

        /// <summary>
        /// Process.GetProcessById throws when no process has the id. The catch discards that
        /// exception and any other, so the result is null in every failing case.
        /// </summary>
        public static Func<int, IfIWorkProcess> GetProcessById = processId =>
        {
            IfIWorkProcess retVal = null;
            try
            {
                retVal = CreateInstance(Process.GetProcessById(processId));
            }
            catch
            {
                // ignored
            }

            return retVal;
        };

        #endregion
    }
}

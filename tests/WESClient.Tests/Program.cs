using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace WESClient.Tests
{
    /// <summary>
    /// The test assembly's start when one test runs in a process of its own (see Tray.Run):
    /// `mono WESClient.Tests.exe &lt;class&gt; &lt;test&gt;` runs that test there; its outcome is the exit code and what it prints.
    /// The process ends with the test, as a test runner's does, by _exit: no thread the program leaves running keeps it
    /// alive (its pipe read threads are foreground threads, and IPCServer.Stop does not run when the closing's
    /// "ServerStop" goes to a client that has just gone, before the program's read thread has dropped it).
    /// </summary>
    internal static class Program
    {
        public static bool OwnProcess;

        private static int Main(string[] args)
        {
            OwnProcess = true;
            Type type = typeof(Program).Assembly.GetType(args[0], true);
            int exit = 0;
            try
            {
                type.GetMethod(args[1]).Invoke(Activator.CreateInstance(type), null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
                exit = 1;
            }
            Console.Out.Flush();
            _exit(exit);
            return exit;
        }

        [DllImport("libc")]
        private static extern void _exit(int status);
    }
}

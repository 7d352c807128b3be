/*
 * Describes a running process through an interface: identity, main window, handles and session,
 * plus refresh, kill and wait operations; MainModule exposes only the module's file path through a
 * second small interface.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace weldaVo.Utilities
{
    public interface IfIWorkProcess
    {
        Process Object { get; }

        IfIWorkProcessModule MainModule { get; }

        Int32 Id { get; }

        IntPtr MainWindowHandle { get; }

        string MainWindowTitle { get; }

        void Refresh();

        string ProcessName { get; }

        Boolean HasExited { get; }

        void Kill();
        IntPtr Handle { get; }

        int SessionId { get; }
        void WaitForExit();
        int HandleCount { get; }
    }

    public interface IfIWorkProcessModule
    {
        string FileName { get; }
    }
}

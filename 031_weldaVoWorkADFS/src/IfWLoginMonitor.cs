/*
 * Declares a disposable monitor that is started, optionally with an interval in seconds, and
 * stopped.
 */
using System;
using System.CodeDom.Compiler;
using Microsoft.Win32;

namespace weldaVo.Work.ADFS
{
    internal interface IfWLoginMonitor : IDisposable
    {
        void Start();

        void Start(int intervalInSeconds);

        void Stop();
    }
}

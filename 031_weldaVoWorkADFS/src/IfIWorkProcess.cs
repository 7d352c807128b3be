using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// .NET Framework Process API Wrapper
    /// </summary>
    public interface IfIWorkProcess
    {
        /// <summary>
        /// .NET Framework Process API Object
        /// </summary>
        Process Object { get; }

        /// <summary>
        /// .NET Framework Process API MainModule
        /// </summary>
        IfIWorkProcessModule MainModule { get; }

        /// <summary>
        /// .NET Framework Process API Id
        /// </summary>
        int Id { get; }

        /// <summary>
        /// .NET Framework Process API ProcessName
        /// </summary>
        string ProcessName { get; }

        /// <summary>
        /// .NET Framework Process API MainWindowHandle
        /// </summary>
        IntPtr MainWindowHandle { get; }
    }
}

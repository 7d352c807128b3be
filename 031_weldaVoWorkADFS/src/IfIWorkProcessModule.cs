using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// .NET Framework ProcessModule API Wrapper
    /// </summary>
    public interface IfIWorkProcessModule
    {
        /// <summary>
        /// .NET Framework ProcessModule API Object
        /// </summary>
        ProcessModule Object { get; }

        /// <summary>
        /// .NET Framework ProcessModule API FileName
        /// </summary>
        string FileName { get; }
    }
}

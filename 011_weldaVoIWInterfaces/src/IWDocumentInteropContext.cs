/*
 * Exposes read-only flags for whether this version was opened and printed, plus a DateTime at
 * which the context expires.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("13989506-8756-4343-A97D-208B8A78143D")]
    public interface IWDocumentInteropContext
    {
        Boolean OpenThisVersion { get; }
        Boolean PrintedThisVersion { get; }
        DateTime ContextExpiry { get; }
    }
}

/*
 * Sends messages to the System.Diagnostics trace listeners, with or without a line terminator,
 * through replaceable static delegates.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkTrace
    {
        public static Action<string> Write = message => Trace.Write(message);
        public static Action<string> WriteLine = message => Trace.WriteLine(message);
    }
}

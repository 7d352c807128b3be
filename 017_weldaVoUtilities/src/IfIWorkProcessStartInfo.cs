/*
 * Exposes process launch settings through an interface: program path, arguments, shell-execute
 * flag, verb and window style, with the wrapped start info reachable through Object.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace weldaVo.Utilities
{
    public interface IfIWorkProcessStartInfo
    {
        String Arguments { get; set; }

        Boolean UseShellExecute { get; set; }

        string FileName { get; set; }

        string Verb { get; set; }

        string[] Verbs { get; }

        ProcessStartInfo Object { get; }

        ProcessWindowStyle WindowStyle { get; set; }
    }
}

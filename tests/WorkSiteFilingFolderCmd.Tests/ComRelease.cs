using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FilingFolderCmd.Tests
{
    /// <summary>
    /// Stands in for COM's reference release on this machine, which has no COM: under Mono,
    /// Marshal.ReleaseComObject/FinalReleaseComObject throw for the managed host stand-ins the command is given, and
    /// the command calls them (unguarded) on its main path (ParseExchangeFolderNameFormulaAndReplacePlaceHolders, CreateFullFolderPath, the dialog). Releasing a COM
    /// reference is a no-op here, so both are made to return 0. Copy of tests/BulkLoader.Tests/ComRelease.cs; open decision for the lead: the same belongs in the
    /// COM activation stand-in (stubs/ComActivation) so that the host example's runs get it too.
    /// </summary>
    internal static class ComRelease
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int mprotect(IntPtr addr, UIntPtr len, int prot);

        [DllImport("libgcc_s.so.1")]
        private static extern void __clear_cache(IntPtr begin, IntPtr end);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int Release(object o) => 0;

        private static bool installed;

        public static void Install()
        {
            if (installed)
                return;
            installed = true;
            IntPtr replacement = typeof(ComRelease).GetMethod("Release", BindingFlags.NonPublic | BindingFlags.Static).MethodHandle.GetFunctionPointer();
            foreach (string name in new[] { "ReleaseComObject", "FinalReleaseComObject" })
            {
                IntPtr target = typeof(Marshal).GetMethod(name, new[] { typeof(object) }).MethodHandle.GetFunctionPointer();
                if (mprotect(new IntPtr(target.ToInt64() & ~4095L), new UIntPtr(8192), 7) != 0)
                    return;
                switch (RuntimeInformation.ProcessArchitecture)
                {
                    case Architecture.Arm64:
                        Marshal.WriteInt32(target, 0, 0x58000050);                  // ldr x16, #8
                        Marshal.WriteInt32(target, 4, unchecked((int)0xD61F0200));  // br x16
                        Marshal.WriteInt64(target, 8, replacement.ToInt64());
                        __clear_cache(target, target + 16);
                        break;
                    case Architecture.X64:
                        Marshal.WriteInt16(target, 0, unchecked((short)0xB848));    // mov rax, imm64
                        Marshal.WriteInt64(target, 2, replacement.ToInt64());
                        Marshal.WriteInt16(target, 10, unchecked((short)0xE0FF));   // jmp rax
                        break;
                }
            }
        }
    }
}

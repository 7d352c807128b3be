// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenreDex
{
    partial class ReadRegCustomClass
    {
        public virtual extern string InstallRootPath { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string InstallLanguage { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern bool IsOffSiteInstalled { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern bool UseFolderSecurity { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern bool EnhancedApplicationIntegrationSave { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern string IsEnableSaveSyncOnSave { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}

// Stand-in declarations of the DMS client's integration dialogs (iIntegrationDlg) that the
// interop part 016 lacks: what the import-links dialog is given and what the user chose in it.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    public partial interface IImportLinksDlg
    {
        object DocumentArray { [DispId(10)] [param: MarshalAs(UnmanagedType.Struct)] set; }
        object DocumentIndexArray { [DispId(11)] [return: MarshalAs(UnmanagedType.Struct)] get; }
        bool LatestVersion { [DispId(12)] get; }
        bool RelateLinks { [DispId(13)] get; }
        bool CloseOnOK { [DispId(14)] set; }
        bool CommonProfile { [DispId(15)] get; }
    }

    partial class ImportLinksDlgClass
    {
        public virtual extern object DocumentArray { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.Struct)] set; }
        public virtual extern object DocumentIndexArray { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; }
        public virtual extern bool LatestVersion { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern bool RelateLinks { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern bool CloseOnOK { [DispId(14)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern bool CommonProfile { [DispId(15)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}

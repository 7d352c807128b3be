// Stand-in declarations of the DMS client's command library iManExt2 that the interop part 016
// lacks: members of its browse and save dialogs that callers use.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
    partial class ManBrowseDlgClass
    {
        public virtual extern object SelectedObjects { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; }
        public virtual extern bool CloseOnOK { [DispId(20)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(20)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class OffSiteBrowseDlgClass
    {
        public virtual extern object SelectedObjects { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; }
        public virtual extern bool CloseOnOK { [DispId(20)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(20)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class IManFileSaveDlgClass
    {
        public virtual extern object DestinationObject { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.IDispatch)] set; }
        public virtual extern string DocOpenLocation { [DispId(31)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        public virtual extern object Sessions { [DispId(32)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.Struct)] set; }
        public virtual extern bool UsePreferredDatabase { [DispId(33)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object NewDocument { [DispId(34)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        public virtual extern bool CloseOnOK { [DispId(35)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(35)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class OffSiteFileSaveDlgClass
    {
        public virtual extern object DestinationObject { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.IDispatch)] set; }
        public virtual extern string DocOpenLocation { [DispId(31)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        public virtual extern object Sessions { [DispId(32)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.Struct)] set; }
        public virtual extern bool UsePreferredDatabase { [DispId(33)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object NewDocument { [DispId(34)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        public virtual extern bool CloseOnOK { [DispId(35)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(35)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }
}

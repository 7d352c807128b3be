/*
 * Declares the first dual COM interface of a portable document open dialog. Show and Window come
 * first. They are followed by CloseOnOK and SingleSel flags, a PortableSession object passed as
 * IDispatch, and DocumentList, CommandList and CommandSelected, all typed as VARIANT. Declaration
 * order sets the vtable slots, and DispIds 1 to 8 serve late-bound calls.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, Guid("26CC9573-C84C-11D2-8314-00A0C932328D"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IPortableDualDocOpenDlg
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int ParentWnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        int Window();
        [DispId(3)]
        bool CloseOnOK { get; set; }
        /// <summary>
        /// PortableSession crosses as an IDispatch pointer, not as a VARIANT.
        /// </summary>
        [DispId(4)]
        object PortableSession {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        /// <summary>
        /// DocumentList and CommandList are VARIANTs, so their content type is set by the COM
        /// object. Callers must check it before casting.
        /// </summary>
        [DispId(5)]
        object DocumentList {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [param: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        [DispId(6)]
        bool SingleSel { get; set; }
        [DispId(7)]
        object CommandList {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        /// <summary>
        /// CommandSelected is a VARIANT here, so callers receive an object and must convert it
        /// themselves.
        /// </summary>
        [DispId(8)]
        object CommandSelected {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
    }
}
